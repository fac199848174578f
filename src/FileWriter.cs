/*
 * Writes bytes to a path and creates any missing parent folders first; IO and access errors are
 * logged as warnings instead of thrown.
 */
using System.IO;

public class FileWriter
{
    public void WriteFile(string path, byte[] data)
    {
        try
        {
            string dir = Path.GetDirectoryName(path);
            // A bare file name has no directory part, so no folder is created.
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllBytes(path, data);
        }
        catch (IOException e)
        {
            UnityEngine.Debug.LogWarning("FileWriter: " + e.Message);
        }
        catch (System.UnauthorizedAccessException e)
        {
            UnityEngine.Debug.LogWarning("FileWriter: " + e.Message);
        }
    }
}
