/*
 * Brings the files in the external storage folder up to date with the copies packaged in the app,
 * by comparing two JSON version lists of path and MD5 entries. BeginCheckFileVersion starts the
 * CheckFile coroutine, which reads both lists, queues a copy for each packaged entry that is
 * missing or differs, and counts the queued tasks. Each finished copy increases a counter and
 * reports progress. When the counts match, CopyFinished writes the packaged list as the new local
 * list, reports success and destroys the manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using System.Security.Cryptography;
using System.Collections;
using System.IO;
using LitJson;

public class FileVersionMgr : MonoBehaviour
{
	#region 单例
	private static FileVersionMgr instance = null;
	
	public static FileVersionMgr Instance
	{
		get
		{
			// The manager is created on demand on a GameObject that survives scene loads;
			// CopyFinished clears this reference, so the next access builds a fresh manager.
			if (instance == null)
			{
				GameObject obj = new GameObject("VersionManager");
				DontDestroyOnLoad(obj);
				instance = obj.AddComponent<FileVersionMgr>() as FileVersionMgr;
			}
			return instance;
		}
	}
	#endregion
	public class Version
	{
		public string Path
		{
			get;
			set;
		}

		public string Md5St
		{
			get;
			set;
		}
        //更新文件为可立即使用的文件
        public bool updateNow
        {
            get;
            set;
        }

	}
	
	private List<Version> _streamingVersionList;
	private List<Version> _fileVersionList;

	Action<bool> _copyComplete;
	
	IProgress _progress;
	public void BeginCheckFileVersion (IProgress progress, Action<bool> copyComplete)
	{
		_copyComplete = copyComplete;
		_progress = progress;
		
		if(_progress != null)
		{
			_progress.Update (0);
			_progress.Show(true);
		}
		
		StartCoroutine (CheckFile ());
	}
	
	private IEnumerator CheckFile ()
	{
		FileReader reader = new FileReader ();

		//读取StreamingAssets的FileVersion
        reader.ReadFile(this, PathConfig.StreamingFileVersionPath);
		yield return null;
		
		while (!reader.IsDone)
		{
			yield return null;
		}
		
		// Without a packaged list nothing is compared; CopyFinished still reports success, but it
		// writes no list because _streamingVersionList stays null.
		if (reader.Result.Error != null)
		{
			//没有配置读取文件
			CopyFinished ();
			yield break;
		}
		
		string jsonStr = System.Text.Encoding.UTF8.GetString (reader.Result.Data);
		_streamingVersionList = JsonMapper.ToObject<List<Version>> (jsonStr);
		
		Debug.Log ("读取StreamingAssets的FileVersion  ok");
		
		//读取文件夹路径下的FileVersion
		string path = PathConfig.SdcardFileVersionPath;
		
		if (File.Exists (path))
		{
			reader.ReFileAnsyle (path);
			// Waits until the read is done before Result is used.
			while (!reader.IsDone)
			{
				yield return null;
			}
			string jsonFileVersion = System.Text.Encoding.UTF8.GetString (reader.Result.Data);
			_fileVersionList = JsonMapper.ToObject<List<Version>> (jsonFileVersion);
		}
		else
		{
			// With no local list, every packaged entry counts as missing and is queued.
			_fileVersionList = new List<Version> ();
		}
		
		Debug.Log ("读取文件夹路径下的FileVersion");
		
		//比较2个FileVersion是否有不同，把有出入的文件替换掉
		foreach (Version version in _streamingVersionList)
		{
			Version currentVersion = _fileVersionList.FirstOrDefault (o => o.Path == version.Path);
			
			if (currentVersion == null || ! version.Md5St.Equals (currentVersion.Md5St))
			{
				//增加一个判定条件以适应主城的情况
                if(!version.updateNow)
                {
                    // Entries flagged updateNow are never copied here, yet CopyFinished writes
                    // them into the local list, so later runs treat them as current.
                    Debug.Log ("add task:"+version.Path);
                    CopyFileMgr.AddCopyTask (PathConfig.StreamingAssetsPath + version.Path, PathConfig.SdcardPath + version.Path, CopyCallback);
                    _updateCount++;
                }	
			}
		}
		
		// This call handles the case of zero queued tasks, where no copy callback will ever finish
		// the check; 0 equals 0, so it finishes at once.
		CheckCopyFinish ();
	}
	
	int _updateCount = 0;
	int _finishCount = 0;
	void CopyCallback (CopyFileMgr.CopyFileTask task)
	{
		_finishCount++;
		if (_progress != null)
		{
			// Reports the ratio of finished to queued copies, so 3 of 12 reports 0.25; this is
			// only reached when at least one task was queued.
			_progress.Update ((float)_finishCount / _updateCount);
		}

		CheckCopyFinish ();
	}
	
	private void CheckCopyFinish ()
	{
        Debug.Log("_finishCount:" + _finishCount);
        Debug.Log("_updateCount:" + _updateCount);

		if (_finishCount == _updateCount)
		{
			CopyFinished ();
		}
	}
	
	public void CopyFinished ()
	{
        Debug.Log("initVersion finish");
        
		if(_progress != null)
		{
			_progress.Close ();
		}
		
		//重新生成Streaming的FileVersion文件
		if (_streamingVersionList != null)
		{
            FileWriter writer = new FileWriter();
			byte[] fileData = System.Text.Encoding.UTF8.GetBytes (JsonMapper.ToJson (_streamingVersionList));
            writer.WriteFile(PathConfig.SdcardFileVersionPath, fileData);
		}
		Debug.Log("ffffffffffffffffffffffffffffffffffff");
		if (_copyComplete != null)
		{
            Debug.Log("ffffffffffffffffffffffffffffffffffff you");
			_copyComplete (true);
		}
		if (_progress != null)
		{
			_progress.Update (1.0f);
		}
		// The object is destroyed one second later, and the singleton reference is released below.
		enabled = false;

		
		//回收垃圾
		Destroy(gameObject , 1);	
			
		instance = null;
	}
	
	
}
