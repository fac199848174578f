/*
 * Editor utility started from the component's "Go" context menu: GetFiles fills _fileList with
 * card ids, then SetFiles copies each card image named C, the id and a digit 1 to 5 from a source
 * folder to an output folder. CopyFiles copies a folder tree recursively, creating target folders
 * and overwriting existing files.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;

public class Test : MonoBehaviour
{
	private List<int> _fileList;
	void GetFiles()
	{
		List<int> list=new List<int>(){
			10508,10517,10518,
			10503,
			10511,
			10504,
			10507,
			10324,
			10515,
			10505,
			10501,
			10321,
			10512,
			10502,
			10320,
			10319,
			10510,
			10322,
			20503,
			20505,
			20506,
			20507,
			20508,
			20509,
			20512,
			20514,
			20515,
			20516,
			20517,
			20518,
			20319,20320,20321,20322,20323,20324,
			30501,30502,30503,30504,30505,30506,30507,30508,30509,30510,30513,30514,30515,30517,30518,
			30319,30321,30322,30324,
			40511,40323,40324,40125,40126,40127,40128,40129,40130,40131,40132,40133};
		// Replaces any earlier list; Go calls GetFiles before SetFiles, so _fileList is set when
		// SetFiles reads it.
		_fileList = list;
		Debug.Log(_fileList.Count);
		
	}
	void SetFiles()
	{
		// Every card file is tried against every id. CopyJpg copies only when the path matches one
		// of the five expected names exactly.
		string[] fileNames = Directory.GetFiles(@"G:\Baobao\Assets\_Resource\OtherResource\Card\");
		foreach (var s in fileNames)
		{
			foreach (var item in _fileList)
			{	
				 CopyJpg(s,@"C:\Users\TelriRex\Desktop\Cards\",item);
			}
		}
	}
	
	private  void CopyFiles(String from, String to)
	{
		if (Directory.Exists(from))
		{
			if (!Directory.Exists(to))
			{
				Directory.CreateDirectory(to);
			}
			//拷贝子文件夹
			foreach (string temp in Directory.GetDirectories(from))
			{
				// Appends a separator to each subfolder path so the recursive call builds targets
				// as to\name\.
				CopyFiles(temp + @"\", to + @"\" + Path.GetFileName(temp) + @"\");
			}
			foreach (string temp in Directory.GetFiles(from))
			{
				File.Copy(temp, to + @"\" + Path.GetFileName(temp), true);
				Debug.Log(to+temp);
			}
		}
	}
	private void CopyJpg(string srcfile, string outputPath,int s)
	{
		// For id 10508 the five candidates end in C105081.jpg to C105085.jpg; matching is exact
		// string equality with the path returned by Directory.GetFiles, so case and separators
		// must agree.
		string pic11=@"G:\Baobao\Assets\_Resource\OtherResource\Card\C"+s+"1.jpg";
		string pic21 = @"G:\Baobao\Assets\_Resource\OtherResource\Card\C" + s + "2.jpg";
		string pic31 = @"G:\Baobao\Assets\_Resource\OtherResource\Card\C" + s + "3.jpg";
		string pic41 = @"G:\Baobao\Assets\_Resource\OtherResource\Card\C" + s + "4.jpg";
		string pic51 = @"G:\Baobao\Assets\_Resource\OtherResource\Card\C" + s + "5.jpg";
		// Nothing is copied when the output folder is missing, and File.Copy without the overwrite
		// flag throws if the target already exists.
		if(srcfile==pic11){if(Directory.Exists(outputPath)){File.Copy(srcfile, outputPath +"C"+s+ "1.jpg");
				UnityEngine.MonoBehaviour.print(outputPath+"C"+s+"1.jpg");
		}
		}
		else if(srcfile==pic21)
		{if(Directory.Exists(outputPath)){File.Copy(srcfile, outputPath +"C"+ s + "2.jpg");
				UnityEngine.MonoBehaviour.print(outputPath+"C"+s+"2.jpg");
		}}
		else if(srcfile==pic31)
		{if(Directory.Exists(outputPath)){File.Copy(srcfile, outputPath +"C"+ s + "3.jpg");
			UnityEngine.MonoBehaviour.print(outputPath+"C"+s+"3.jpg");
		}}
		else if(srcfile==pic41){if(Directory.Exists(outputPath)){File.Copy(srcfile, outputPath +"C"+ s + "4.jpg");
			UnityEngine.MonoBehaviour.print(outputPath+"C"+s+"4.jpg");
		}}
		else if(srcfile==pic51){if(Directory.Exists(outputPath)){File.Copy(srcfile, outputPath +"C"+s+ "5.jpg");
			UnityEngine.MonoBehaviour.print(outputPath+"C"+s+"5.jpg");
		}}
	}
	/// <summary>
	/// ContextMenu adds Go to the component's inspector menu so it can be run in the editor.
	/// </summary>
	[ContextMenu("Go")]
	void Go()
	{
		GetFiles();
		SetFiles();
	}
}
