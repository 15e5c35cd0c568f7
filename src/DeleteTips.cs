using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Confirm dialog for deleting a save: reports true on confirm, false on cancel, then closes.
/// </summary>
public class DeleteTips : MonoBehaviour
{
    public UnityEvent<bool> eventOnClickDelete = new UnityEvent<bool>();

    public void OnClickConfirm()
    {
        Tools.GetAudioSystem().PlayMenuAudio();
        eventOnClickDelete.Invoke(true);
        Destroy(gameObject);
    }

    public void OnClickCancel()
    {
        Tools.GetAudioSystem().PlayMenuAudio();
        eventOnClickDelete.Invoke(false);
        Destroy(gameObject);
    }
}
