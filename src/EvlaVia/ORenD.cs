/*
 * Data for one ORenD: a key, a name, a description and a list of Duihua lines.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


namespace EvlaVia
{
    /// <summary>
    /// 对手，其他给任务用的，战斗另外生成。
    /// </summary>
    public class ORenD
    {
        public string ZKey;
        public string Name = string.Empty;
        public string Description = string.Empty;
        public List<string> DuihuaList = new List<string>();

        public ORenD()
        {
        }
    }
}
