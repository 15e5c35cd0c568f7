using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns its Button on or off at once; the Button's disabled colour greys it.
/// </summary>
public class btnGray : MonoBehaviour
{
    Button button;

    public bool CustomInteract
    {
        set
        {
            if (button == null)
            {
                button = GetComponent<Button>();
            }
            button.interactable = value;
        }
    }

    public void Enable()
    {
        CustomInteract = true;
    }

    public void Disable()
    {
        CustomInteract = false;
    }
}
