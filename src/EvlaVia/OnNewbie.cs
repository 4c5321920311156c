/*
 * Runs a step-by-step beginner guide: a collapsible floating summary, a detail popup, and a second
 * tips popup that opens after a step is completed. The current step is the shared static
 * LinS.NewbieI. Values up to 22 are live steps, and 99 or anything above 22 means the guide is
 * finished and the panel hides. SetData turns the step number into a name, description, flow text
 * and tip list, and every refresh or popup calls it before reading those fields. Completing a step
 * sends request 1045 through Wanchen; the callback takes the step number the server returns,
 * refreshes the panel, plays feedback, starts the dialogue tied to that step and opens the tips
 * popup after a one-second wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    /// <summary>
    /// Registers itself as SMF.OnNewbie in Awake, so its scene needs an active GameObject named
    /// SceneManagerFun with a SceneManagerFun component.
    /// </summary>
    public class OnNewbie : MonoBehaviour
    {
        /// <summary>
        /// Found by name in Awake; used for scene loads, message popups, dialogue starts and the
        /// data refresh after a completed step.
        /// </summary>
        private SceneManagerFun SMF;

        /// <summary>
        /// OpenArrowOB and CloseArrowOB always take opposite states, and OpenArrowOB is shown
        /// exactly when XuanfuContentOB is shown.
        /// </summary>
        public GameObject OpenArrowOB;
        public GameObject CloseArrowOB;
        public GameObject XuanfuContentOB;
        public Text TXFName;
        public Text TXFLiucheng;
        public GameObject XiangxiOB;
        public Text TXXCount;
        public Text TXXName;
        public Text TXXDes;
        public Text TXXLiucheng;
        public Transform XiangxiParentTS;
        public GameObject TempZhiyinXXOne;
        /// <summary>
        /// Shown only while the step number is 3 or lower.
        /// </summary>
        public GameObject ShowDianOB;
        public ParticleSystem ChenggongFTX;

        /// <summary>
        /// Rebuilt one frame-end after the summary text or visibility changes, so the layout fits
        /// the new text.
        /// </summary>
        public RectTransform XuanfuLayoutRect;

        /// <summary>
        /// Tips popup opened by BtnNewXiangxi; NXXZhiyinOne is cloned once per tip under
        /// NXXParentTS.
        /// </summary>
        public GameObject NXXOB;
        public Transform NXXParentTS;
        public GameObject NXXZhiyinOne;

        /// <summary>
        /// These four fields are filled by SetData and read right after it. For a step with no
        /// case, the three strings keep the previous step's text and the tip list stays empty.
        /// </summary>
        private string _name = string.Empty;
        private string _des = string.Empty;
        private string _liucheng = string.Empty;
        private List<string> _zhuyiList = new();


        void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
            SMF.OnNewbie = this;
        }

        void OnEnable()
        {
            // 99 marks a finished guide, and any value above 22 is treated the same way, so the
            // panel turns itself off as soon as it is enabled.
            if (LinS.NewbieI == 99 || LinS.NewbieI > 22)
            {
                this.gameObject.SetActive(false);

                return;
            }

            this.gameObject.SetActive(true);

            // The open or collapsed state lives in LinS.IsZhiyinXFOpen rather than on this object,
            // so the choice made in BtnXuanfuTiao survives the panel being disabled and enabled
            // again.
            if (LinS.IsZhiyinXFOpen)
            {
                OpenArrowOB.SetActive(true);
                CloseArrowOB.SetActive(false);
                XuanfuContentOB.SetActive(true);
            }
            else
            {
                OpenArrowOB.SetActive(false);
                CloseArrowOB.SetActive(true);
                XuanfuContentOB.SetActive(false);
            }

            RefreshMe();
        }

        private void RefreshMe()
        {
            if (LinS.NewbieI == 99)
            {
                this.gameObject.SetActive(false);
            }

            // Must run before the texts below are set, since it loads the fields for the current
            // step.
            SetData();

            // For example, step 2 shows the dot and step 4 hides it.
            if (LinS.NewbieI <= 3)
            {
                ShowDianOB.SetActive(true);
            }
            else
            {
                ShowDianOB.SetActive(false);
            }

            // Shows the raw step number, so step 7 displays "7".
            TXXCount.text = LinS.NewbieI.ToString();

            TXFName.text = _name;
            TXFLiucheng.text = _liucheng;

            // The layout is rebuilt only for a live step; a finished guide hides the panel, so its
            // layout does not matter.
            if (LinS.NewbieI != 99 && LinS.NewbieI <= 22)
            {
                RefreshLayout(XuanfuLayoutRect);
            }
        }

        /// <summary>
        /// Toggles the summary content, taking the current state from XuanfuContentOB.activeSelf.
        /// It writes the new state to LinS.IsZhiyinXFOpen so OnEnable can restore it.
        /// </summary>
        public void BtnXuanfuTiao()
        {
            if (XuanfuContentOB.activeSelf)
            {
                OpenArrowOB.SetActive(false);
                CloseArrowOB.SetActive(true);
                XuanfuContentOB.SetActive(false);

                LinS.IsZhiyinXFOpen = false;
            }
            else
            {
                OpenArrowOB.SetActive(true);
                CloseArrowOB.SetActive(false);
                XuanfuContentOB.SetActive(true);

                LinS.IsZhiyinXFOpen = true;

                // Only opening triggers a rebuild, because hidden content needs no layout.
                if (LinS.NewbieI != 99 && LinS.NewbieI <= 22)
                {
                    RefreshLayout(XuanfuLayoutRect);
                }
            }
        }

        private void RefreshLayout(RectTransform CoR)
        {
            StartCoroutine(IERefreshLayout(CoR));
        }

        /// <summary>
        /// Waiting until the end of the frame lets text set earlier in the same frame reach the
        /// layout before the forced rebuild. The coroutine is tied to this component, so it does
        /// not run if the object is deactivated first.
        /// </summary>
        private IEnumerator IERefreshLayout(RectTransform CoR)
        {
            yield return new WaitForEndOfFrame();

            LayoutRebuilder.ForceRebuildLayoutImmediate(CoR);
        }

        /// <summary>
        /// Only the step currently in progress can be completed. With NewbieI at 5, Wanchen(4) does
        /// nothing and Wanchen(5) sends the request, and a finished guide ignores every call.
        /// </summary>
        public void Wanchen(int CoI)
        {
            if (LinS.NewbieI != CoI) return;

            if (LinS.NewbieI == 99) return;

            ActionParam actionParam = new();
            actionParam["NewbieID"] = CoI;
            // The reply comes back later through OnWanchenNewbieCB; NewbieI is not changed here.
            Net.Instance.Send(1045, OnWanchenNewbieCB, actionParam);
        }


        /// <summary>
        /// Handles the reply by its SFanhui status. A null result or an unlisted status changes
        /// nothing.
        /// </summary>
        void OnWanchenNewbieCB(ActionResult actionResult)
        {
            if (actionResult != null)
            {
                if (actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin)
                {
                    // Both login statuses send the player back to the Denglu scene instead of
                    // showing a message.
                    SMF.LoadScene("Denglu");
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.PanDuanShiBai)
                {
                    SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.BuZu)
                {
                    SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success)
                {
                    // Checked before NewbieI is overwritten, so NewBie23 starts only when the step
                    // being completed is the last one, 22.
                    if (LinS.NewbieI == 22)
                    {
                        SMF.StartDuihua("NewBie23");
                    }

                    // The next step comes from the server rather than being counted up locally.
                    LinS.NewbieI = actionResult.Get<int>("NewbieID");

                    // Runs before the finished check below, so it reloads the texts for the new
                    // step first.
                    RefreshMe();
                    AudioController.Play("Chenggong1");

                    ChenggongFTX.Play();

                    // A returned step above 22 is stored as 99. For example, finishing step 22
                    // with a reply of 23 sets NewbieI to 99 and hides the panel, and no tips popup
                    // opens.
                    if (LinS.NewbieI == 99 || LinS.NewbieI > 22)
                    {
                        LinS.NewbieI = 99;
                        this.gameObject.SetActive(false);
                    }
                    else
                    {
                        // Started only on the branch where the object stays active, since a
                        // coroutine cannot run on an inactive object.
                        StartCoroutine(IEWanchengShowXiangxi());
                    }

                    SMF.RefreshData();

                    // Chooses dialogue from the new step number. Steps 5–8, 13, 15 and 17–22 have
                    // one; steps 9–12, 14 and 16 start none, and neither does 99.
                    if (LinS.NewbieI == 5)
                    {
                        SMF.StartDuihua("NewBie5");
                    }
                    else if (LinS.NewbieI == 6)
                    {
                        SMF.StartDuihua("NewBie6");
                    }
                    else if (LinS.NewbieI == 7)
                    {
                        SMF.StartDuihua("NewBie7");
                    }
                    else if (LinS.NewbieI == 8)
                    {
                        SMF.StartDuihua("NewBie8");
                    }
                    else if (LinS.NewbieI == 13)
                    {
                        SMF.StartDuihua("NewBie13");
                    }
                    else if (LinS.NewbieI == 15)
                    {
                        SMF.StartDuihua("NewBie15");
                    }
                    else if (LinS.NewbieI == 17)
                    {
                        SMF.StartDuihua("NewBie17");
                    }
                    else if (LinS.NewbieI == 18)
                    {
                        SMF.StartDuihua("NewBie18");
                    }
                    else if (LinS.NewbieI == 19)
                    {
                        SMF.StartDuihua("NewBie19");
                    }
                    else if (LinS.NewbieI == 20)
                    {
                        SMF.StartDuihua("NewBie20");
                    }
                    else if (LinS.NewbieI == 21)
                    {
                        SMF.StartDuihua("NewBie21");
                    }
                    else if (LinS.NewbieI == 22)
                    {
                        SMF.StartDuihua("NewBie22");
                    }
                }
            }
        }

        /// <summary>
        /// Opens the tips popup one second after the success sound and effect have started.
        /// </summary>
        IEnumerator IEWanchengShowXiangxi()
        {
            yield return new WaitForSeconds(1);
            
            this.BtnNewXiangxi();
        }
        
        /// <summary>
        /// Rebuilds the tips list on every open. It removes the old children under NXXParentTS
        /// first, then adds one clone per tip, so tips from an earlier step do not pile up.
        /// </summary>
        public void BtnNewXiangxi()
        {
            AudioController.Play("Button2");

            SetData();

            NXXOB.SetActive(true);
            ZFun.GO.ClearZiOB(NXXParentTS);

            for (int i = 0; i < _zhuyiList.Count; i++)
            {
                GameObject gob = Instantiate(NXXZhiyinOne, NXXParentTS);
                // Each clone is activated on its own, so it shows no matter what state the
                // template is kept in.
                gob.SetActive(true);

                // Writes the tip into the first Text found in the clone's hierarchy, so the
                // template should hold only one Text, or the tip text should come first.
                gob.GetComponentInChildren<Text>().text = _zhuyiList[i];
            }
        }

        public void BtnCloseNXX()
        {
            AudioController.Play("Button2");

            NXXOB.SetActive(false);
        }

        /// <summary>
        /// Same flow as BtnNewXiangxi, but it also fills the name, description and flow texts and
        /// uses the TempZhiyinXXOne template under XiangxiParentTS.
        /// </summary>
        public void BtnXiangxi()
        {
            AudioController.Play("Button2");

            SetData();

            XiangxiOB.SetActive(true);

            TXXName.text = _name;
            TXXDes.text = _des;
            TXXLiucheng.text = _liucheng;

            // Clearing before the loop means the list always matches the current step's tips.
            ZFun.GO.ClearZiOB(XiangxiParentTS);

            for (int i = 0; i < _zhuyiList.Count; i++)
            {
                GameObject gob = Instantiate(TempZhiyinXXOne, XiangxiParentTS);
                gob.SetActive(true);

                gob.GetComponentInChildren<Text>().text = _zhuyiList[i];
            }
        }

        public void BtnCloseXiangxi()
        {
            AudioController.Play("Button2");

            XiangxiOB.SetActive(false);
        }

        /// <summary>
        /// Maps the step number to its guide text. The list is cleared first, but the three strings
        /// are only assigned inside a case. For a step with no case, such as 0, 23 or 99, the
        /// strings keep their earlier values and the list is empty. Case order does not matter,
        /// since each step matches one case.
        /// </summary>
        private void SetData()
        {
            _zhuyiList.Clear();

            switch (LinS.NewbieI)
            {
                case 2:
                    _name = "弟子信息";
                    _des = "宗门最为重要的就是人才，快去酒馆招募弟子吧";
                    _liucheng = "获得弟子信息，装备武功";
                    _zhuyiList.Add("点击首页的“弟子”，选择掌门");
                    _zhuyiList.Add("此处可以查看弟子所有信息");
                    _zhuyiList.Add("点击右下的“设置武功”");
                    _zhuyiList.Add("点击“内功”和“轻功”和“武器/空手”");
                    _zhuyiList.Add("装备上初始的无名武功");

                    break;
                case 1:
                    _name = "参悟轻功";
                    _des = "所有已招募的江湖人物都可以在英雄谱中传书入门派";
                    _liucheng = "参悟一门轻功";
                    _zhuyiList.Add("点击下面的“宗门”");
                    _zhuyiList.Add("“中枢”-“藏经阁”-“藏书”");
                    _zhuyiList.Add("点击向右的按钮，在“轻功”里找到“寒江独钓”");
                    _zhuyiList.Add("参悟学习轻功");

                    break;
                case 3:
                    _name = "修炼武功";
                    _des = "安排宗门出战弟子";
                    _liucheng = "演武场提升武功层数";
                    _zhuyiList.Add("宗门》武学》演武场》演武");
                    _zhuyiList.Add("演武能提高武功层数");

                    break;
                case 4:
                    _name = "带上装备";
                    _des = "安排下门派的长老，护法吧";
                    _liucheng = "装备上武器和衣甲";
                    _zhuyiList.Add("弟子》选择主角》更换武器和衣甲");
                    _zhuyiList.Add("武器选择和你主系别对应的类型");
                    _zhuyiList.Add("例如主系数是“兵器”，则装备刀或者棍");

                    break;
                case 5:
                    _name = "提高实战经验";
                    _des = "要想弟子外出历练，请先升级“历练”建筑";
                    _liucheng = "提升掌门等级";
                    _zhuyiList.Add("江湖》蜘蛛洞》击杀野怪");
                    _zhuyiList.Add("初期就不要去挑战BOSS了，打打小怪吧");
                    _zhuyiList.Add("小怪一次消耗10点精力");

                    break;
                case 6:
                    _name = "奇经八脉";
                    _des = "派弟子外出历练，可以快速获得研究点或者声望";
                    _liucheng = "用初始送的灵晶修炼穴位";
                    _zhuyiList.Add("弟子》选主角》奇经八脉");
                    _zhuyiList.Add("左右按钮选择经脉");
                    _zhuyiList.Add("灵晶是通过分解装备获得");
                    _zhuyiList.Add("完全打通一条经脉，可以获得一个额外的武功容量");

                    break;
                case 7:
                    _name = "招募人物";
                    _des = "行走江湖，没有钱可万万不行";
                    _liucheng = "为门派招募新人";
                    _zhuyiList.Add("宗门》鸿胪》酒馆》招募》普通招募");
                    _zhuyiList.Add("普通招募每3个江湖日可以招募一次");
                    break;
                case 8:
                    _name = "英雄谱";
                    _des = "学习的武功是需要装备才能使用的";
                    _liucheng = "在英雄谱里传书人物进入门派";
                    _zhuyiList.Add("首页》玩法大全》英雄谱》任厨子》传书");
                    _zhuyiList.Add("提醒：高品质人物，点击下面的向右按钮查看");
                    break;
                case 9:
                    _name = "安排出战";
                    _des = "新的一天，所有弟子都又可以行动了";
                    _liucheng = "安排门派出战阵容";
                    _zhuyiList.Add("首页》玩法大全》出战》安排出战阵容");
                    _zhuyiList.Add("出战的弟子，先后顺序无区别");
                    break;
                case 10:
                    _name = "安排职务";
                    _des = "去金陵的大功武馆学点东西吧";
                    _liucheng = "长老、护法、副帮主";
                    _zhuyiList.Add("宗门》中枢》正殿》分配职务");
                    _zhuyiList.Add("有身份的弟子在下面可以获得额外收益：");
                    _zhuyiList.Add("演武、历练、采矿、狩猎");
                    _zhuyiList.Add("有了新的弟子，别忘了来调整职务");
                    break;
                case 11:
                    _name = "酒馆打工";
                    _des = "去金陵的大功武馆学点东西吧";
                    _liucheng = "打工获得铜钱";
                    _zhuyiList.Add("宗门》鸿胪》酒馆》打工");
                    _zhuyiList.Add("打工是前期容易获得铜钱的方式");

                    break;
                case 12:
                    _name = "行走江湖";
                    _des = "蜘蛛洞是一个练功的好敌方";
                    _liucheng = "让弟子行走江湖";
                    _zhuyiList.Add("宗门》鸿胪》历练》行走江湖");
                    _zhuyiList.Add("弟子历练，可以获得门派声望和研究点");
                    _zhuyiList.Add("声望用于提升门派的等级");
                    _zhuyiList.Add("研究点用于参悟、演武培养弟子");
                    break;
                case 13:
                    _name = "次日";
                    _des = "采矿用于强化武器";
                    _liucheng = "一个回合就是一个江湖日";
                    _zhuyiList.Add("所有弟子已经行动完毕了？");
                    _zhuyiList.Add("首页上的“次日”按钮进入下一个江湖日");
                    _zhuyiList.Add("新的江湖日，所有弟子都有一次行动机会");
                    break;
                case 14:
                    _name = "建筑升级";
                    _des = "强化武器以提升战斗力";
                    _liucheng = "在宗门里提升建筑等级";
                    _zhuyiList.Add("宗门》选择建筑》升级");
                    _zhuyiList.Add("建筑等级范围是1-100");
                    _zhuyiList.Add("提升等级作用在建筑简介有介绍");
                    break;
                case 15:
                    _name = "建设目标";
                    _des = "加强账号安全性";
                    _liucheng = "门派建设阶段的目标";
                    _zhuyiList.Add("所有可升级建筑达到3级");
                    _zhuyiList.Add("（酒馆打工获得铜钱）");
                    _zhuyiList.Add("门派声望等级达到3级");
                    _zhuyiList.Add("（历练行走江湖提升声望）");
                    _zhuyiList.Add("建议安排掌门演武和野怪区练级");
                    _zhuyiList.Add("别忘了酒馆招募");
                    break;
                case 16:
                    _name = "强化装备";
                    _des = "势力任务是收益相对全面的";
                    _liucheng = "装备的强化能进一步提高人物实力";
                    _zhuyiList.Add("在宗门里采矿、狩猎获得资源");
                    _zhuyiList.Add("给掌门的装备强化一下");
                    _zhuyiList.Add("铁矿强化武器、皮革强化衣甲");
                    _zhuyiList.Add("1-7级的强化是100%成功的");
                    break;
                case 17:
                    _name = "主线事件";
                    _des = "冲穴可以修炼经脉";
                    _liucheng = "主线事件是最高收益的";
                    _zhuyiList.Add("在玩法大全的“主线事件”里可以查看最近事件");
                    _zhuyiList.Add("江湖》金陵》找到桑菲葒》触发主线战斗");
                    break;
                case 18:
                    _name = "势力任务";
                    _des = "完成主线获得高级弟子和武功";
                    _liucheng = "完成势力任务";
                    _zhuyiList.Add("江湖》有间客栈》找到陈家络》领取任务");
                    _zhuyiList.Add("势力任务的做法：到指定的地点既可触发战斗");
                    _zhuyiList.Add("《别忘了在英雄谱传书蓝色“桑菲荭”》");
                    break;
                case 19:
                    _name = "门派交互";
                    _des = "派弟子前往一个门派送上拜贴";
                    _liucheng = "与江湖门派打好关系";
                    _zhuyiList.Add("江湖》选择一个门派》找到掌门送礼");
                    _zhuyiList.Add("《别忘了在英雄谱传书蓝色“桑菲荭”》");
                    break;
                case 20:
                    _name = "请教";
                    _des = "冲穴可以修炼经脉";
                    _liucheng = "获得门派武功";
                    _zhuyiList.Add("阶段目标：坚持给一个门派送礼");
                    _zhuyiList.Add("直到可以向他们的低阶弟子请教");
                    _zhuyiList.Add("《提示：邪派更容易成长》");
                    break;
                case 21:
                    _name = "论剑";
                    _des = "冲穴可以修炼经脉";
                    _liucheng = "与玩家挑战，获得段位";
                    _zhuyiList.Add("在“论剑”里挑战其他玩家");
                    _zhuyiList.Add("成功能获得段位分，提升段位");
                    break;
                case 22:
                    _name = "江湖路";
                    _des = "冲穴可以修炼经脉";
                    _liucheng = "挑战江湖成名人物";
                    _zhuyiList.Add("玩法大全》江湖路");
                    _zhuyiList.Add("江湖路挑战，现实每天刷新");
                    break;
            }
        }
    }
}
