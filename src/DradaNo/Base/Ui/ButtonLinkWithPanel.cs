/*
 * Holds the panel a tab button shows; EventPanelManager reads it on click.
 */
using UnityEngine;

namespace DradaNo.Base.Ui
{
    public class ButtonLinkWithPanel : MonoBehaviour
    {
        [SerializeField] public GameObject panelObject;
    }
}
