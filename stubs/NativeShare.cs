// Stand-in for the NativeShare plug-in (the device's share sheet, which isn't here): Share logs
// the subject, the text and the files instead of opening the sheet.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
    private readonly List<string> files = new List<string>();
    private string subject, text;

    public NativeShare AddFile(string filePath)
    {
        files.Add(filePath);
        return this;
    }

    public NativeShare SetSubject(string subject)
    {
        this.subject = subject;
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public void Share() => Debug.Log("Share sheet: " + subject + " | " + text + " | " + string.Join(", ", files));
}
