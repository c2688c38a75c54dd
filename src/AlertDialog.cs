using UnityEngine;
using UnityEngine.UI;
using System;

public class AlertDialog : MonoBehaviour
{
    public Text message;
    public bool useDefaulText = false;

    void Start()
    {
        // Cleared on start so the dialog never shows text left from the scene, unless that text is
        // the default it keeps.
        if (!this.useDefaulText)
            message.text = String.Empty;
    }

    public void setMessage(string msg)
    {
        if (!this.useDefaulText)
        {
            message.text = msg;
        }
    }

    public void close()
    {
        // Hides rather than destroys, so the dialog can be shown again.
        this.gameObject.SetActive(false);
    }
}
