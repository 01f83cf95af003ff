/*
 * Parses one path|md5|size line and compares two entries by md5 only.
 */
using UnityEngine;

public class UpdateFileInfo
{

    public string filePath;
    public string md5;
    public float fileSize;

    public UpdateFileInfo(string content)
    {
        // Empty fields are dropped, so "a||h|3" moves h into filePath's neighbour slot. Fewer than
        // three fields throws IndexOutOfRangeException.
        string[] msgs = content.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
        filePath = msgs[0];
        md5 = msgs[1];
        fileSize = float.Parse(msgs[2]);
    }

    public static UpdateFileInfo Create(string content)
    {
        return new UpdateFileInfo(content);
    }


    public bool Equal(UpdateFileInfo other)
    {
        return md5.Equals(other.md5);
    }
}
