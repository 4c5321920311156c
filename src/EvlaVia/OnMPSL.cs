/*
 * Shows the player's favour with each NPC sect, grouped into four camps, and lets the player slide
 * through one camp's detail strip. Each time it is enabled it returns to the camp chooser and
 * fills the favour texts from LinS.HaoganDic. BtnShowWhich opens one camp's strip and resets the
 * tracked position to entry 0. The four Btn...ToJuti methods then tween that strip with DOTween to
 * a V3List position, taking longer the more entries it travels. All four share _now, _to and
 * _isMove, so a second click is ignored until the running tween's completion callback records
 * where the strip stopped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace EvlaVia
{
    /// <summary>
    /// 门派声浪
    /// </summary>
    public class OnMPSL : MonoBehaviour
    {
        public GameObject ChooseOB;
        public GameObject MPSLOB;

        /// <summary>
        /// Each list holds one Text per sect of a camp, in the fixed order RefreshT fills them:
        /// six, five, two and seven entries.
        /// </summary>
        public List<Text> TZhengList;
        public List<Text> TXieList;
        public List<Text> TZhongliList;
        public List<Text> TShiliList;

        /// <summary>
        /// Both lists are indexed by the camp number passed to BtnShowWhich (0 to 3), so they must
        /// share the same camp order.
        /// </summary>
        public List<GameObject> MPSLList;
        public List<GameObject> MPSLUPList;
        /// <summary>
        /// Target positions shared by all four camps. The index passed to a Btn...ToJuti method
        /// picks the entry the strip moves to.
        /// </summary>
        public List<Vector3> V3List;

        /// <summary>
        /// _now is the entry the strip last settled on and _to the entry it is heading for. While
        /// _isMove is set, new clicks are ignored.
        /// </summary>
        int _now, _to;
        bool _isMove;

        private void OnEnable()
        {
            ChooseOB.SetActive(true);
            foreach (var item in MPSLList)
            {
                item.SetActive(false);
            }
            foreach (var item in MPSLUPList)
            {
                item.SetActive(false);
            }
            MPSLOB.SetActive(false);
            RefreshT();
        }
        private void RefreshT()
        {
            // The order of sects here fixes which Text in each list shows which sect's favour.
            TZhengList[0].text = LinS.HaoganDic[EnumNPCMenpai.Shaolin] + "";
            TZhengList[1].text = LinS.HaoganDic[EnumNPCMenpai.Wudang] + "";
            TZhengList[2].text = LinS.HaoganDic[EnumNPCMenpai.Emei] + "";
            TZhengList[3].text = LinS.HaoganDic[EnumNPCMenpai.Huashan] + "";
            TZhengList[4].text = LinS.HaoganDic[EnumNPCMenpai.Gaibang] + "";
            TZhengList[5].text = LinS.HaoganDic[EnumNPCMenpai.Quanzhen] + "";

            TXieList[0].text = LinS.HaoganDic[EnumNPCMenpai.Xueshan] + "";
            TXieList[1].text = LinS.HaoganDic[EnumNPCMenpai.Mizong] + "";
            TXieList[2].text = LinS.HaoganDic[EnumNPCMenpai.Xuezhang] + "";
            TXieList[3].text = LinS.HaoganDic[EnumNPCMenpai.Yinyang] + "";
            TXieList[4].text = LinS.HaoganDic[EnumNPCMenpai.Songshan] + "";

            TZhongliList[0].text = LinS.HaoganDic[EnumNPCMenpai.Kunlun] + "";
            TZhongliList[1].text = LinS.HaoganDic[EnumNPCMenpai.Guangming] + "";

            TShiliList[0].text = LinS.HaoganDic[EnumNPCMenpai.Youjian] + "";
            TShiliList[1].text = LinS.HaoganDic[EnumNPCMenpai.Longmen] + "";
            TShiliList[2].text = LinS.HaoganDic[EnumNPCMenpai.Qingcheng] + "";
            TShiliList[3].text = LinS.HaoganDic[EnumNPCMenpai.Duanjia] + "";
            TShiliList[4].text = LinS.HaoganDic[EnumNPCMenpai.Taohua] + "";
            TShiliList[5].text = LinS.HaoganDic[EnumNPCMenpai.Baituo] + "";
            TShiliList[6].text = LinS.HaoganDic[EnumNPCMenpai.Xiangyang] + "";
        }
        /// <summary>
        /// 关闭门派声浪
        /// </summary>
        public void BtnCloseMe()
        {
            AudioController.Play("Button1");
            MPSLOB.SetActive(false);
            gameObject.SetActive(false);
        }
        /// <summary>
        /// 返回声浪一级界面
        /// </summary>
        public void FanhuiSY()
        {
            AudioController.Play("Button1");
            foreach (var item in MPSLList)
            {
                item.SetActive(false);
            }
            foreach (var item in MPSLUPList)
            {
                item.SetActive(false);
            }
            // Hides the strips and shows the chooser again without touching _now. BtnShowWhich
            // resets it the next time a camp is opened.
            MPSLOB.SetActive(false);
            ChooseOB.SetActive(true);
        }
        /// <summary>
        /// 显示下列界面
        /// </summary>
        /// <param name="CoI">要显示的门派阵营 0正 1邪 2中立 3势力</param>
        public void BtnShowWhich(int CoI)
        {
            AudioController.Play("Button1");
            ChooseOB.SetActive(false);
            MPSLOB.SetActive(true);
            MPSLUPList[CoI].SetActive(true);
            MPSLList[CoI].SetActive(true);
            // Placing the strip at this fixed spot and setting _now to 0 together make the first
            // tween measure its distance from entry 0.
            MPSLList[CoI].transform.position = new Vector3(-295.4f, 0, 10.4f);//默认第一个位置对应
            _now = 0;
            _to = 0;
            _isMove = false;
        }
        private float GetDGTime()
        {
            // Each entry travelled in either direction takes half a second. Moving from entry 1 to
            // entry 4 gives |4 - 1| = 3, so 1.5 seconds, and clicking the current entry gives 0
            // seconds.
            int cha = _to - _now;
            if (cha < 0)
            {
                cha = -cha;
            }
            return cha * 0.5f;
        }
        /// <summary>
        /// 跳转到正的详细介绍
        /// </summary>
        /// <param name="CoI"></param>
        public void BtnZhengToJuti(int CoI)
        {
            AudioController.Play("Button2");
            if (_isMove)
            {
                return;
            }
            _isMove = true;
            // For this camp, only indices 0 to 6 reach the tween; any other index returns before
            // _to changes.
            if (CoI > 6 || CoI < 0)
            {
                return;
            }
            _to = CoI;
            MPSLList[0].transform.DOMove(V3List[CoI], GetDGTime()).OnComplete(() =>
            {
                // The position is recorded only when the tween finishes, so the next GetDGTime
                // measures from where the strip actually stopped.
                _now = CoI;
                _isMove = false;
            });
        }
        /// <summary>
        /// 跳转到邪的介绍
        /// </summary>
        /// <param name="CoI"></param>
        public void BtnXieToJuti(int CoI)
        {
            AudioController.Play("Button2");
            if (_isMove)
            {
                return;
            }
            _isMove = true;
            // This camp accepts indices 0 to 5.
            if (CoI > 5 || CoI < 0)
            {
                return;
            }
            _to = CoI;
            MPSLList[1].transform.DOMove(V3List[CoI], GetDGTime()).OnComplete(() =>
            {
                _now = CoI;
                _isMove = false;
            });
        }
        /// <summary>
        /// 跳转到中立的介绍
        /// </summary>
        /// <param name="CoI"></param>
        public void BtnZhongliToJuti(int CoI)
        {
            AudioController.Play("Button2");
            if (_isMove)
            {
                return;
            }
            _isMove = true;
            // This camp accepts indices 0 to 2.
            if (CoI > 2 || CoI < 0)
            {
                return;
            }
            _to = CoI;
            MPSLList[2].transform.DOMove(V3List[CoI], GetDGTime()).OnComplete(() =>
            {
                _now = CoI;
                _isMove = false;
            });
        }

        /// <summary>
        /// 跳转到势力的介绍
        /// </summary>
        /// <param name="CoI"></param>
        public void BtnShiliToJuti(int CoI)
        {
            AudioController.Play("Button2");
            if (_isMove)
            {
                return;
            }
            _isMove = true;
            // This camp has the widest range, 0 to 8, so V3List needs at least nine positions.
            if (CoI > 8 || CoI < 0)
            {
                return;
            }
            _to = CoI;
            MPSLList[3].transform.DOMove(V3List[CoI], GetDGTime()).OnComplete(() =>
            {
                _now = CoI;
                _isMove = false;
            });
        }
    } 
}
