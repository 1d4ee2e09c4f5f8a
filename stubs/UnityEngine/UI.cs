//Stand-in for the Unity engine: the UI controls that the game's scripts call, written from those calls
namespace UnityEngine.UI
{
    public class Slider
    {
        private float current;
        /// <summary>
        /// maxValue starts at 0, unlike Unity's 1.
        /// </summary>
        private float maximum;

        public float minValue;

        //Kept within minValue..maxValue: below minValue gives minValue, else above maxValue gives maxValue
        public float value
        {
            get => current;
            set => current = value < minValue ? minValue : value > maxValue ? maxValue : value;
        }

        //A new maxValue holds value within the new range
        public float maxValue
        {
            get => maximum;
            set
            {
                if (maximum != value)
                {
                    maximum = value;
                    this.value = current;
                }
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI
    {
        public string text = "";
    }
}
