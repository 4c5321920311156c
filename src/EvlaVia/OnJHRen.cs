/*
 * Shows one map character: its name, a status colour and an optional shout in the map chat, and
 * passes clicks to the Jianghu controller. ZInit builds the map record from the key. Only for a
 * status other than Putong does it also build a full character record from the same key. BtnMe
 * passes both records on, so for a Putong character the second is the RenD from field
 * initialisation, unless an earlier ZInit call replaced it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    public class OnJHRen : MonoBehaviour
    {
        private SceneManagerFun SMF;

        private Image _meImage;
        public Text MeText;

        private JHRenD _meJHD = new JHRenD();
        private RenD _meD = new RenD();

        void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
            _meImage = GetComponent<Image>();
        }

        public void ZInit(string CoZKey)
        {
            _meJHD = JHRenFun.GO.SCNPCRenD(CoZKey);
            // Only YeBoss status marks the full record as a boss; every other non-Putong status
            // clears the flag.
            if(_meJHD.Shenfen != EnumJHShenfen.Putong)
            {
                _meD = RenFun.GO.SCNPCRenD(CoZKey);
                MeText.text = _meD.Name;
                if(_meJHD.Shenfen == EnumJHShenfen.YeBoss)
                {
                    _meD.IsBoss = true;
                }
                else
                {
                    _meD.IsBoss = false;
                }
            }
            else
            {
                MeText.text = _meJHD.PTName;
            }

            // A status with no case keeps the image's current colour.
            switch (_meJHD.Shenfen)
            {
                case EnumJHShenfen.Putong:
                    _meImage.color = new Color(0.41568628f, 0.41568628f, 0.41568628f);
                    break;
                case EnumJHShenfen.MPZhangmen:
                case EnumJHShenfen.SLZhangmen:
                    _meImage.color = new Color(0.3019608f, 0.5803922f, 0.54509807f);
                    break;
                case EnumJHShenfen.MPDizi:
                case EnumJHShenfen.SLDizi:
                    _meImage.color = new Color(0.3647059f, 0.53333336f, 0.3647059f);
                    break;
                case EnumJHShenfen.YeBoss:
                    _meImage.color = new Color(0.6156863f, 0.1764706f, 0.1764706f);
                    break;
                case EnumJHShenfen.Yeguai:
                    _meImage.color = new Color(0.44705883f, 0.25490198f, 0.25490198f);
                    break;
                case EnumJHShenfen.ZhuxianRen:
                    _meImage.color = new Color(0.54901963f, 0.5294118f, 0.26666668f);
                    break;
                default:
                    break;
            }

            // The shout is added to the chat on every ZInit call with a record that has one.
            if(_meJHD.IsHaveHanhua == true)
            {
                SMF.Jianghu.AddJHChatOne(_meJHD.HanhuaS, EnumTYColor.Luehei);
            }
        }

        public void BtnMe()
        {
            AudioController.Play("Button2");
            SMF.Jianghu.JieshouRenBtn(_meJHD, _meD);
        }
    }
}
