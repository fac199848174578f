/*
 * Holds the name, description and icon string of a guild being created in one lazily built shared
 * instance; the icon settings screen writes the icon and sends all three.
 */
using PureMVC.Interfaces;
using UnityEngine;
using System.Security.Cryptography;
using PureMVC.Patterns;

/// <summary>
/// 创建公会
/// </summary>
public class CearGuildVO
{
    public string creatGuildName;
    public string creatGuilDes;
    public string creatGuilDIcon;

    public static CearGuildVO m_instance;
    public static CearGuildVO Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new CearGuildVO();
            }

            return m_instance;
        }
    }
}
