/*
 * Body of the icon panel's open notification: open mode and icon string.
 */
using PureMVC.Interfaces;
using UnityEngine;
using System.Security.Cryptography;
using PureMVC.Patterns;


public class SetGuildIconVO 
{
    public GuildIconSettingView.OpenType type;
    public string iconStr;
}
