/*
 * On Android, pressing the back key opens a localized yes/no dialog that quits the application on
 * YES.
 */
using UnityEngine;

/// <summary>
/// Root画面制御
/// </summary>
public class RootViewControl : MonoBehaviour
{
    protected virtual void Update()
    {
        if (Application.platform == RuntimePlatform.Android 
            && Input.GetKeyDown(KeyCode.Escape)) {

            // The dialog is opened 0.2 s after the key press.
            Invoke("RunExitDialog", 0.2f);
        }
    }
    
    protected void RunExitDialog()
    {
        string message = Utils.Localize("MSG_EXIT");
        string positive = Utils.Localize("YES");
        string negative = Utils.Localize("NO");

        // An empty title is passed, and OnExitDialogClose receives the user's choice.
        OSManager.Instance.ShowDialog(string.Empty, message, positive, negative, OnExitDialogClose);
    }

    protected void OnExitDialogClose(OSManager.DialogResult result)
    {
        switch (result) {
            case OSManager.DialogResult.YES:
                Application.Quit();
                break;
            case OSManager.DialogResult.NO:
                break;
        }
    }
}
