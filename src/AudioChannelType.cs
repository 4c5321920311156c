/*
 * Declares audio categories: Default is zero, then Music and Ambience.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.Assertions;

/// <summary>
/// 音频类别
/// </summary>
public enum AudioChannelType
{
    Default = 0,
    Music,
    Ambience,
}
