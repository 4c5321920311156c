/*
 * Result data: a map from string key to integer amount, plus a free-text Description.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


namespace EvlaVia
{
    /// <summary>
    /// 结算
    /// </summary>
    public class JiesuanD
    {
        public Dictionary<string, int> JiesuanDic = new Dictionary<string, int>();
        public string Description = string.Empty;
    }
}
