// Stand-in for Unity's UI (UnityEngine.UI): the widgets hold their values; nothing is drawn. The
// namespaces below it are ones the scripts only import (event system, social platforms, Unity ads,
// the play-games plug-in): empty here.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount;
    }

    public class Slider : MonoBehaviour
    {
        float sliderValue;

        public float value
        {
            get { return sliderValue; }
            set { sliderValue = Mathf.Clamp01(value); }
        }
    }

    public class Button : MonoBehaviour { }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems { }
namespace UnityEngine.SocialPlatforms { }
namespace UnityEngine.Advertisements { }
namespace GooglePlayGames { }
namespace GooglePlayGames.BasicApi { }
