/*
 * Two example menus: the options menu passes its slider value to AwesomeMenu.Show, which opens
 * that menu and then tints and titles it by that value.
 */
namespace UnityEngine.UI.Extensions.Examples
{
    public class AwesomeMenu : Menu<AwesomeMenu>
    {
        public Image Background;

        public Text Title;

        public static void Show(float awesomeness)
        {
            Open();
            // Each channel scales with awesomeness; at 0.5 the colour is (64, 98, 17), because the
            // byte casts drop the fractions of 64.5 and 98.5.
            Instance.Background.color = new Color32((byte)(awesomeness * 129), (byte)(awesomeness * 197), (byte)(awesomeness * 34), 255);
            Instance.Title.text = string.Format("This menu is {0:P} awesome", awesomeness);
        }

        public static void Hide()
        {
            Close();
        }
    }
}

namespace UnityEngine.UI.Extensions.Examples
{
    public class OptionsMenu : SimpleMenu<OptionsMenu>
    {
        public Slider Slider;

        public void OnMagicButtonPressed()
        {
            AwesomeMenu.Show(Slider.value);
        }
    }
}
