/*
 * Runs the chat panel. Each enable sends request 1200 to join, and on success sets
 * LinS.IsInLJChat. The send button checks the text and a 5-second cooldown, then sends request
 * 1201 with the message. Incoming messages come in through JieshouMessage and become rows cloned
 * from a template, capped at 30. The back button sends 1203, and on success it clears the flag and
 * loads "Main". Every callback reads "SFanhui" the same way: repeatLogin or UnLogin loads
 * "Denglu", and PanDuanShiBai or BuZu shows a system tip. Awake stores this component in SMF.Chat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using LitJson;

namespace EvlaVia
{
    public class Chat : MonoBehaviour
    {
        private SceneManagerFun SMF;
        /// <summary>
        /// Spawned message rows, oldest first; AddLJChatOne removes from index 0 to keep at most
        /// 30.
        /// </summary>
        private List<GameObject> _DCList = new List<GameObject>();

        public InputField ChatIPF;
        public Transform DCParentTS;
        public GameObject TempLJChatOne;
        public ScrollRect DCScrollRect;

        void Awake()
        {
            // Looks the manager up by object name; if no object named "SceneManagerFun" exists,
            // Find returns null and GetComponent throws.
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
            SMF.Chat = this;
        }

        void OnEnable()
        {
            // Called on every enable, so reopening the panel sends the join request again.
            EnterChat();
        }

        public void BtnFanhuiSY()
        {
            AudioController.Play("Button1");
            Net.Instance.Send(1203, OnQuitChatCB, null, true);
        }

        private void OnQuitChatCB(ActionResult actionResult)
        {
            if (actionResult == null) { return; }
            // Only these four status values are handled; any other value falls through and nothing
            // happens.
            if (actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin)
            {
                SMF.LoadScene("Denglu");
                return;
            }
            else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.PanDuanShiBai)
            {
                SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
                return;
            }
            else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.BuZu)
            {
                SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
                return;
            }
            else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success)
            {
                // The flag is cleared before the scene load so it already reads false when "Main"
                // starts.
                LinS.IsInLJChat = false;
                SMF.LoadScene("Main");
            }
        }


        private void EnterChat()
        {
            Net.Instance.Send(1200, OnEnterChatCB, null, true);
        }

        private void OnEnterChatCB(ActionResult actionResult)
        {
            if (actionResult == null) { return; }
            if (actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin)
            {
                SMF.LoadScene("Denglu");
                return;
            }
            else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.PanDuanShiBai)
            {
                SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
                return;
            }
            else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.BuZu)
            {
                SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
                return;
            }
            else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success)
            {
                // Only the flag changes here; rows already in _DCList from an earlier stay are not
                // cleared.
                LinS.IsInLJChat = true;
            }
        }

        public void BtnSend()
        {
            AudioController.Play("Button2");
            // An empty input is ignored without a tip, though the click sound has already played.
            if(ChatIPF.text.Length <= 0) { return; }
            // Length counts UTF-16 chars, so 25 Chinese characters pass and the 26th is refused.
            if(ChatIPF.text.Length > 25) { SMF.ShowTishi("一次输入不要超过25字",EnumTishiType.Xitong); return; }
            // LinS.LJChatTime lives outside this component, so the cooldown survives reopening the
            // panel; a send at t=10s blocks a try at t=13s because 15s > 13s, and a try from t=15s
            // on passes.
            if(LinS.LJChatTime.AddSeconds(5) > DateTime.Now) { SMF.ShowTishi("你说话太快了，目前设定间隔5秒", EnumTishiType.Xitong);return; }
            // The time is stamped before the server answers, so a send the server rejects still
            // starts the cooldown.
            LinS.LJChatTime = DateTime.Now;
            Fasong(ChatIPF.text);
        }

        private void Fasong(string CoS)
        {
            ActionParam param = new ActionParam();
            param["Message"] = CoS;
            Net.Instance.Send(1201, OnFasongCB, param, true);
        }

        private void OnFasongCB(ActionResult actionResult)
        {
            if (actionResult == null) { return; }
            if (actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin)
            {
                SMF.LoadScene("Denglu");
                return;
            }
            else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.PanDuanShiBai)
            {
                SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
                return;
            }
            else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.BuZu)
            {
                SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
                return;
            }
            else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success)
            {
                // The input is cleared only on Success, so text refused by the server stays in the
                // field for another try.
                ChatIPF.text = string.Empty;
            }

        }

        public void JieshouMessage(MessageD CoD)
        {
            AddLJChatOne(CoD);
        }

        private void AddLJChatOne(MessageD CoD)
        {
            // The template may be inactive in the scene, which is why the clone is activated right
            // after being parented under DCParentTS.
            GameObject ooOB = Instantiate(TempLJChatOne, DCParentTS);
            ooOB.SetActive(true);
            ooOB.GetComponent<TempLJChatOne>().ZInit(CoD);
            _DCList.Add(ooOB);

            // Adding the 31st row destroys the oldest at index 0, leaving 30.
            if(_DCList.Count > 30)
            {
                Destroy(_DCList[0]);
                _DCList.RemoveAt(0);
            }
            // Forces layout to include the new row before scrolling; a vertical position of 0 is
            // the bottom, so the newest message shows.
            Canvas.ForceUpdateCanvases();
            DCScrollRect.verticalNormalizedPosition = 0;
        }

    }
}
