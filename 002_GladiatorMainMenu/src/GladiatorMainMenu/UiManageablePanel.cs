/*
 * Tags a menu window with its panel type for MainMenuManager's ChangedWindow event; ShowWindow
 * passes its argument to Init, which does nothing unless overridden.
 */
using PeldaTia;
using UnityEngine;

namespace GladiatorMainMenu
{
    public class UiManageablePanel : MonoBehaviour
    {
        [SerializeField]
        private UiManageablePanelType panelType;

        public UiManageablePanelType PanelType
        {
            get { return panelType; }
        }

        public virtual void Init(UiPanelArgs arguments)
        {
            
        }
    }
}
