/*
 * Gives the paths for the packaged version file, the external copy folder and the persistent data
 * folder. The two version-file paths are fixed once, at type initialisation, from the folder
 * properties.
 */
using System;
using UnityEngine;

public class PathConfig
{
	private const string FileVersionName = "FileVersion.txt";
	public static readonly string StreamingFileVersionPath = StreamingAssetsPath + FileVersionName;
	public static readonly string SdcardFileVersionPath = SdcardPath + FileVersionName;
	
	public static string StreamingAssetsPath
	{
		get
		{
			return "jar:file://" + Application.dataPath + "!/assets/";
		}
	}
	
	
	public static string SdcardPath
	{
		get
		{
			return "/sdcard/garnevik/StreamingAssets/";
		}

	}
	
	public static string PersistentDataPath
	{
		get
		{
			return Application.persistentDataPath + "/";
		}

	}

    /// <summary>
    /// 在文件路径前面增加 file://，已包含则原样返回
    /// </summary>
    public static string AddFilePro(string path)
    {
        // The check looks for the scheme anywhere in the string, not only at the start.
        if (!path.Contains("file://"))
        {
            return "file://" + path;
        }
        return path;
    }
}
