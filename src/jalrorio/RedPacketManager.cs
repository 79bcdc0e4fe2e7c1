/*
 * Runs an in-game red-packet cash reward flow. It loads a JSON config (retrying, with a local
 * fallback), picks a server address from it, logs in with device data, and then exchanges JSON
 * requests and replies through NetworkManager, showing the results in Unity UI panels. Outgoing
 * requests are nested CGBase subclasses that post themselves to url plus their path. Replies are
 * taken one per frame in Update and handled by message type, which updates shared state such as
 * playerId, isHaveRedCash, playerMoney and lastCashRecord. Awake must wire the UI and set Instance
 * first, and one Init overload must run before CheckRedPacket, RefreshState or Update do anything.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Security.Cryptography;
using DG.Tweening;

using Random = UnityEngine.Random;
using com.bribevex.Context.UI;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex;

namespace jalrorio
{
    /// <summary>
    /// Awake stores the first instance in the static Instance field, and the nested request classes
    /// read url, isOpenLog, playerId and canGetCashLimit through it, so no request can be built or
    /// sent before Awake has run.
    /// </summary>
    public class RedPacketManager : MonoBehaviour
    {
        #region 接口
        /// <summary>
        /// 设置本地配置
        /// </summary>
        /// <param name="_config"></param>
        public void SetLocalRedPacketConfig(RemoteConfig _config)
        {
            // Kept for LoadConfigFailedCallBack, which logs in with a random remoteUrl from this
            // config after the first failed remote load; set it before Init, or that fallback does
            // nothing.
            localConfig = _config;
        }

        /// <summary>
        /// 设置远端默认地址
        /// </summary>
        /// <param name="_url"></param>
        public void SetRemoteDefaultUrl(string _url)
        {
            // Read only by the parameterless Init. It is a format template whose {0} is replaced
            // with VERSION, or with "test/" plus VERSION in test mode, so it must contain {0}.
            remoteConfigUrl = _url;
        }

        /// <summary>
        /// 设置是否开启日志
        /// </summary>
        /// <param name="state"></param>
        public void IsOpenLog(bool state)
        {
            // Gates every Debug.Log in this class, including the send log in CGBase.SendMessage.
            isOpenLog = state;
        }

        /// <summary>
        /// 设置伪装主体包名
        /// </summary>
        /// <param name="name"></param>
        public void SetFakerPackName(string name)
        {
            // Sent as gamePackage in the login request; when it is null or empty, GetFakerPackName
            // substitutes Application.identifier.
            fakerPackName = name;
        }

        /// <summary>
        /// 方法初始化
        /// </summary>
        /// <param name="configUrl">远端配置地址</param>
        /// <param name="listener">初始化监听</param>
        /// <param name="_successRedPacketInterval">检测成功间隔 单位秒</param>
        /// <param name="_failedRedPacketInterval">检测失败间隔 单位秒</param>
        public void Init(string configUrl, RedPacketListener listener, float _successRedPacketInterval = 50, float _failedRedPacketInterval = 30)
        {
            // Only the first Init call of any overload takes effect; later calls keep the earlier
            // listener and intervals.
            if (isInit)
            {
                return;
            }
            // Both intervals are in seconds; replies copy one of them into currRedPacketInterval,
            // which CheckRedPacket waits on between look/ad requests.
            successRedPacketInterval = _successRedPacketInterval;
            failedRedPacketInterval = _failedRedPacketInterval;
            redPacketListener = listener;
            MonoBehaviour.print(UnityMainThreadDispatcher.Instance.name);
            NetworkManager.Init();
            isInit = true;
            // On any network error this shows a prompt and clears isHaveSub, so a withdrawal form
            // that got no reply can be submitted again.
            NetworkManager.errorHandlerAction += () =>
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("网络连接失败!");
                if (isHaveSub)
                {
                    isHaveSub = false;
                }
            };
            // ReceiveSubResult is the only handler registered, and Update looks in msgHandleDic
            // only for cash/trigger/v2 replies.
            AddListener("cash/trigger/v2", ReceiveSubResult);
            // StartLoad keeps retrying the config every 5 seconds; the login is sent from its
            // callbacks, not here.
            StartCoroutine(StartLoad(configUrl));
        }
        /// <summary>
        /// 方法初始化
        /// </summary>
        /// <param name="redPacketUrl">服务器地址列表</param>
        /// <param name="listener">初始化监听</param>
        /// <param name="_successRedPacketInterval">检测成功间隔 单位秒</param>
        /// <param name="_failedRedPacketInterval">检测失败间隔 单位秒</param>
        public void Init(string[] redPacketUrl, RedPacketListener listener = null, float _successRedPacketInterval = 50, float _failedRedPacketInterval = 30)
        {
            if (isInit)
            {
                return;
            }
            successRedPacketInterval = _successRedPacketInterval;
            failedRedPacketInterval = _failedRedPacketInterval;
            redPacketListener = listener;
            MonoBehaviour.print(UnityMainThreadDispatcher.Instance.name);
            NetworkManager.Init();
            isInit = true;
            // The int overload of Random.Range excludes its upper bound, so three addresses give
            // index 0, 1 or 2; the array must not be empty.
            url = redPacketUrl[Random.Range(0, redPacketUrl.Length)];
            NetworkManager.errorHandlerAction += () =>
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("网络连接失败!");
                if (isHaveSub)
                {
                    isHaveSub = false;
                }
            };
            AddListener("cash/trigger/v2", ReceiveSubResult);
            // This overload skips config loading entirely, shows the withdraw button at once and
            // logs in straight away.
            getCash.SetActive(true);
            SendLoginMsg();
        }
        /// <summary>
        /// 方法初始化
        /// </summary>
        /// <param name="listener">初始化监听</param>
        /// <param name="testMode">测试模式</param>
        /// <param name="_successRedPacketInterval">检测成功间隔 单位秒</param>
        /// <param name="_failedRedPacketInterval">检测失败间隔 单位秒</param>
        public void Init(RedPacketListener listener = null, bool testMode = false, float _successRedPacketInterval = 50, float _failedRedPacketInterval = 30)
        {
            if (isInit)
            {
                return;
            }
            successRedPacketInterval = _successRedPacketInterval;
            failedRedPacketInterval = _failedRedPacketInterval;
            redPacketListener = listener;
            // Test mode makes loadRemoteConfig put "test/" in front of VERSION in the config
            // address.
            isTestMode = testMode;
            MonoBehaviour.print(UnityMainThreadDispatcher.Instance.name);
            NetworkManager.Init();
            isInit = true;
            NetworkManager.errorHandlerAction += () =>
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("网络连接失败!");
                if (isHaveSub)
                {
                    isHaveSub = false;
                }
            };
            AddListener("cash/trigger/v2", ReceiveSubResult);
            // Uses the remoteConfigUrl field, which is either the default template or whatever
            // SetRemoteDefaultUrl set.
            StartCoroutine(StartLoad(remoteConfigUrl));
        }

        /// <summary>
        /// 检测红包
        /// </summary>
        public void CheckRedPacket()
        {
            // Calls before Init are ignored, so polling this from game code is harmless until
            // setup is done.
            if (!isInit)
            {
                return;
            }
            if (isOpenLog)
            {
                Debug.Log("CheckRedEnvelope");
            }
            // While a packet is pending, the prompt is repeated at most once every
            // waitOpenTriggerInterval seconds: with 30, calls at 10 s and 25 s do nothing and a
            // call at 31 s fires and restarts the timer.
            if (isHaveRedCash)
            {
                if ((DateTime.Now - currRedTriggerTimer).TotalSeconds > waitOpenTriggerInterval)
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.HongBaoLaiLa);
                    // With false, ShowWaitOpen only refreshes the buttons with animation allowed;
                    // the waiting window itself opens only from the button click.
                    GetADHandler(false);
                    currRedTriggerTimer = DateTime.Now;
                }
            }
            else if ((DateTime.Now - LastCashADTime).TotalSeconds >= currRedPacketInterval)
            {
                // Both timers are reset before the request goes out, so the next check waits the
                // full interval whether or not a reply arrives.
                currRedTriggerTimer = DateTime.Now;
                LastCashADTime = DateTime.Now;
                RequestAD();
            }
        }

        /// <summary>
        /// 开启红包
        /// </summary>
        public void OpenRedPacket()
        {
            // The send time is recorded so that WaitOpenHandler can tell whether this request has
            // been answered yet by comparing it with lastReceiveRedTime.
            new CGCash().SendMessage();
            lastQequestRedTime = DateTime.Now;
        }

        /// <summary>
        /// 显示红包界面
        /// </summary>
        public void Show()
        {
            RedEnvelope.SetActive(true);
        }

        /// <summary>
        /// 隐藏红包界面
        /// </summary>
        public void Hide()
        {
            RedEnvelope.SetActive(false);
        }

        /// <summary>
        /// 设置红包触发间隔
        /// </summary>
        /// <param name="_waitOpenTriggerInterval"></param>
        public void SetWaitOpenTriggerInterval(float _waitOpenTriggerInterval)
        {
            // Sets the minimum number of seconds between repeated prompts in CheckRedPacket.
            waitOpenTriggerInterval = _waitOpenTriggerInterval;
        }
        /// <summary>
        /// 设置红包最大提现金额
        /// </summary>
        /// <param name="num"></param>
        public void SetMaxCashLimit(int num)
        {
            // The limit is stored even when the texts are not bound. It is the threshold in
            // OpenCashTips, the amount CGCashTrigger requests and the amount OpenCashRecord
            // displays.
            canGetCashLimit = num;
            if (cashMaxNumTexts.Length < 3)
            {
                Debug.LogError("Prefab未绑定");
                return;
            }
            // Expects at least three bound texts; the first three receive the limit in three
            // different phrasings.
            cashMaxNumTexts[0].text = string.Format("满{0}元可以提现", num);
            cashMaxNumTexts[1].text = string.Format("提现金额：{0}元", num);
            cashMaxNumTexts[2].text = string.Format("红包金额达到{0}.00元方可提现", num);
        }

        /// <summary>
        /// 设置去赚提示文本
        /// </summary>
        /// <param name="desc"></param>
        public void SetGetRedPacketTips(string desc)
        {
            if (getRedPacketTip1 == null)
            {
                Debug.LogError("Prefab未绑定");
                return;
            }
            // Both tip labels receive the same text.
            getRedPacketTip1.text = desc;
            getRedPacketTip2.text = desc;
        }

        /// <summary>
        /// 获取玩家金额
        /// </summary>
        /// <returns></returns>
        public float GetPlayerMoney()
        {
            // The key is the stored PlayerId string followed by "PlayerMoney", with the current
            // playerId used when nothing is stored; for example, id 42 reads "42PlayerMoney", and
            // a missing value gives 0.
            return PlayerPrefs.GetFloat(PlayerPrefs.GetString("PlayerId", playerId.ToString()) + "PlayerMoney", 0f);
        }
        #endregion

        /// <summary>
        /// 远端配置加载成功
        /// </summary>
        private void LoadConfigSuccessCallBack()
        {
            if (isOpenLog)
            {
                Debug.Log("远端配置读取成功" + JsonUtility.ToJson(remoteConfig));
            }
            // Picks one server address at random from the loaded config, then logs in against it.
            url = remoteConfig.remoteUrl[Random.Range(0, remoteConfig.remoteUrl.Length)];
            SendLoginMsg();
        }

        /// <summary>
        /// Runs at most once per StartLoad. Without a local config, nothing happens and the retries
        /// continue; with one, login uses a local address, and a later success logs in again with a
        /// remote address.
        /// </summary>
        private void LoadConfigFailedCallBack()
        {
            if (isOpenLog)
            {
                Debug.Log("远端配置读取失败，默认本地配置" + JsonUtility.ToJson(localConfig));
            }
            if (localConfig == null)
            {
                return;
            }
            url = localConfig.remoteUrl[Random.Range(0, localConfig.remoteUrl.Length)];
            SendLoginMsg();
        }

        /// <summary>
        /// The loop only exits on success. For example, a failure triggers the local fallback and a
        /// 5-second wait, a second failure only waits 5 seconds, and a third try that succeeds
        /// calls LoadConfigSuccessCallBack. If configLoaded is already true, the success callback
        /// runs at once.
        /// </summary>
        private IEnumerator StartLoad(string remoteConfigUrl)
        {
            if (isOpenLog)
            {
                Debug.Log("开始Load远端配置");
            }
            bool isFailCallBackTrigger = false;
            while (!configLoaded)
            {
                yield return LoadRemoteConfig(remoteConfigUrl);
                if (!configLoaded)
                {
                    if (!isFailCallBackTrigger)
                    {
                        isFailCallBackTrigger = true;
                        LoadConfigFailedCallBack();
                    }
                    yield return new WaitForSeconds(5f);
                    if (isOpenLog)
                    {
                        Debug.Log("继续尝试加载远端配置");
                    }
                }
                else
                {
                    break;
                }
            }
            LoadConfigSuccessCallBack();
        }

        /// <summary>
        /// The local url shadows the field of the same name. A template ending in "{0}.json"
        /// becomes "1.1.0.json" normally, or "test/1.1.0.json" in test mode.
        /// </summary>
        private WWW loadRemoteConfig(string remoteURL)
        {
            string url;
            if (!isTestMode)
            {
                url = string.Format(remoteURL, VERSION);
            }
            else
            {
                url = string.Format(remoteURL, "test/" + VERSION);
            }
            WWW www = new WWW(url);
            if (isOpenLog)
            {
                Debug.Log("加载远端配置地址:" + url);
            }
            return www;
        }

        /// <summary>
        /// Waits for the download to finish. A transport error or an empty body leaves configLoaded
        /// unchanged, so StartLoad retries.
        /// </summary>
        private IEnumerator LoadRemoteConfig(string remoteConfigUrl)
        {
            WWW www = loadRemoteConfig(remoteConfigUrl);
            yield return www;
            if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text))
            {
            }
            else
            {
                try
                {
                    if (remoteConfig != null)
                    {
                        remoteConfig = new RemoteConfig();
                    }

                    // JsonUtility throws on malformed JSON; the catch turns that into configLoaded
                    // = false, which means another retry.
                    remoteConfig = JsonUtility.FromJson<RemoteConfig>(www.text);
                    configLoaded = true;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    configLoaded = false;
                }
            }
        }

        /// <summary>
        /// Fills in the default once and caches it, so later calls return the same name.
        /// </summary>
        public string GetFakerPackName()
        {
            if (string.IsNullOrEmpty(fakerPackName))
            {
                fakerPackName = Application.identifier;
            }
            return fakerPackName;
        }

        /// <summary>
        /// 如果传入值小于等于0，那么永远从PlayerPrefs中读现金
        /// </summary>
        /// <param name="_num"></param>
        private void SetPlayerMoney(float _num)
        {
            // Before the first login, PlayerId is empty, so the key is just "PlayerMoney"; after
            // login, the id becomes the prefix.
            string id = PlayerPrefs.GetString("PlayerId", string.Empty);
            // Positive amounts overwrite the cache. Zero or below reloads it, so a stored balance
            // of 12.5 followed by SetPlayerMoney(0) shows "12.5元", and a server total of 0 does
            // not clear the cached balance.
            if (_num <= 0)
            {
                cashNum.text = PlayerPrefs.GetFloat(id + "PlayerMoney", 0f) + "元";
                playerMoney = PlayerPrefs.GetFloat(id + "PlayerMoney", 0f);
            }
            else
            {
                cashNum.text = _num + "元";
                playerMoney = _num;
                PlayerPrefs.SetFloat(id + "PlayerMoney", _num);
            }
        }
        #region 界面管理
        /// <summary>
        /// A second instance returns before wiring anything, so Instance always refers to the first
        /// one.
        /// </summary>
        private void Awake()
        {
            if (Instance != null)
            {
                return;
            }
            waitOpenClickButton.onClick.AddListener(WaitOpenHandler);
            waitOpenCloseButton.onClick.AddListener(CloseRedEnvelope);
            haveOpenCloseButton.onClick.AddListener(CloseRedEnvelope);
            getCashRecordButton.onClick.AddListener(OpenCashRecord);
            subFillInfoButton.onClick.AddListener(OnSubInfoHandle);
            closeFillInfoButton.onClick.AddListener(CloseInfo);
            closeSubInfoButton.onClick.AddListener(CloseInfo);
            closeCashRecordButton.onClick.AddListener(CloseCashRecord);
            closeCashTipsButton.onClick.AddListener(CloseCashTips);
            haveOpenGetCashButton.onClick.AddListener(OpenCashTips);
            getAdButton.onClick.AddListener(() => GetADHandler(true));
            getCashButton.onClick.AddListener(GetCashHandler);
            Instance = this;
            deviceInfo = DeviceInfo.Instance;
            fillInfo.SetActive(false);
            SubInfo.SetActive(false);
            // getAD must have a child named "Icon", and the first child of cashTips is the window
            // that the show and hide animations scale.
            getADIcon = getAD.transform.Find("Icon").gameObject;
            cashTips.SetActive(false);
            cashTipsObj = cashTips.transform.GetChild(0);
            haveOne.SetActive(false);
            mask.SetActive(false);
            waitOpen.SetActive(false);
            haveOpen.SetActive(false);
            getAD.SetActive(false);
            getCash.SetActive(false);
            cashRecord.SetActive(false);
            // Shakes the icon between -30 and 15 degrees, 0.05 s per step, settles at -11 degrees
            // and then holds for 1 s. That is 1.35 s forward; the endless Yoyo loop replays it
            // backwards and forwards.
            getADAnim = DOTween.Sequence();
            getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0, 0, animEuler * -1), animTime));
            getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0, 0, animEuler * 0.5f), animTime));
            getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0, 0, animEuler * -1), animTime));
            getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0, 0, animEuler * 0.5f), animTime));
            getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0, 0, animEuler * -1), animTime));
            getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0, 0, animEuler * 0.5f), animTime));
            getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0, 0, -11f), animTime));
            getADAnim.AppendInterval(1);
            getADAnim.SetLoops(-1, LoopType.Yoyo);
            // The sequence stays paused until RefreshState or ShowWaitOpen plays it, and
            // ShowHaveOpen pauses it again.
            getADAnim.Pause();
            // Loads the cached balance into cashNum and playerMoney before any server reply
            // arrives.
            SetPlayerMoney(0);
            Hide();
        }
        #endregion

        #region 消息处理

        private RemoteConfig localConfig;
        private string remoteConfigUrl = "https://game.redpacket.example/redpacket/{0}.json";
        private bool configLoaded;
        private bool isTestMode;
        private RemoteConfig remoteConfig;
        /// <summary>
        /// The "login" path is the one case CGBase does not precede with another login.
        /// </summary>
        private void SendLoginMsg()
        {
            CGLogin cgLogin = new CGLogin(deviceInfo.Device, deviceInfo.DeviceIdfa, Application.version);
            cgLogin.SendMessage();
        }
        /// <summary>
        /// Withdrawal threshold in yuan, and also the amount requested; SetMaxCashLimit overrides
        /// it.
        /// </summary>
        int canGetCashLimit = 30;
        /// <summary>
        /// Maps a reply path to one handler; AddListener replaces any existing entry for that path.
        /// </summary>
        private Dictionary<string, Action<GCBase>> msgHandleDic = new Dictionary<string, Action<GCBase>>();
        float waitOpenTriggerInterval = 30f;
        #region 主动发送
        /// <summary>
        /// Each subclass sets path in its constructor. SendMessage posts the object's JsonUtility
        /// JSON to url + "/" + path.
        /// </summary>
        protected abstract class CGBase
        {
            protected string path;
            public void SendMessage(int timeout = 5000)
            {
                // playerId is still 0 before the login reply, so a login is sent first; the
                // original request still goes out immediately afterwards and does not wait for the
                // login reply.
                if (!RedPacketManager.Instance.isConnectServer() && path != "login")
                {
                    RedPacketManager.Instance.SendLoginMsg();
                }
                if (RedPacketManager.Instance.isOpenLog)
                {
                    Debug.Log("向服务器发送" + path);
                }
                // The path is passed both in the URL and as the second argument, and Update
                // switches on these same path strings. The default timeout is 5000.
                NetworkManager.SendMessage(RedPacketManager.Instance.url + "/" + path, path, Encoding.UTF8.GetBytes(JsonUtility.ToJson(this)), timeout);
            }
        }
        /// <summary>
        /// gamePackage carries the configurable name from GetFakerPackName, while realGamePackage
        /// always carries Application.identifier.
        /// </summary>
        protected class CGLogin : CGBase
        {
            public string device;
            public string deviceidfa;
            public string appversion;
            public string deviceudid;
            public string gamePackage;
            public string realGamePackage;
            public CGLogin(string _device, string _deviceidfa, string _appversion)
            {
                path = "login";
                device = _device;
                gamePackage = RedPacketManager.Instance.GetFakerPackName();
                deviceudid = NetworkManager.GetUDID();
                realGamePackage = Application.identifier;
                appversion = _appversion;
                deviceidfa = _deviceidfa;
            }
        }
        /// <summary>
        /// RequestAD always sends -1 for currentPassedID.
        /// </summary>
        protected class CGLookAd : CGBase
        {
            public int currentPassedID;
            public CGLookAd(int _currentPassedId)
            {
                currentPassedID = _currentPassedId;
                path = "look/ad/v2";
            }
        }
        protected class CGCash : CGBase
        {
            public CGCash()
            {
                path = "cash/v2";
            }
        }
        /// <summary>
        /// Its reply is matched in Update but causes no state change.
        /// </summary>
        protected class CGGamePass : CGBase
        {
            public int passedID;
            public CGGamePass(int _passedId)
            {
                path = "game/pass/v2";
                passedID = _passedId;
            }
        }
        protected class CGTurnTableTrigger : CGBase
        {
            public CGTurnTableTrigger()
            {
                path = "turntable/trigger/v2";
            }
        }

        /// <summary>
        /// cashNum is fixed at construction to canGetCashLimit, so the request asks for the
        /// threshold amount, not the full balance.
        /// </summary>
        protected class CGCashTrigger : CGBase
        {
            public float cashNum;
            public string aliPayAccount;
            public string phoneNumber;
            public string realName;
            public CGCashTrigger(string _aliPayAccount, string _phoneNumber, string _realName)
            {
                path = "cash/trigger/v2";
                cashNum = RedPacketManager.Instance.canGetCashLimit;
                aliPayAccount = _aliPayAccount;
                phoneNumber = _phoneNumber;
                realName = _realName;
            }
        }
        protected class CGCashRecord : CGBase
        {
            public CGCashRecord()
            {
                path = "cash/record/v2";
            }
        }
        #endregion

        /// <summary>
        /// Handles at most one buffered reply per frame, so three queued replies take three frames.
        /// </summary>
        private void Update()
        {
            if (!isInit)
            {
                return;
            }
            if (!NetworkManager.HasBufferedMessage())
            {
                return;
            }

            Message msg = NetworkManager.GetBufferedMessage();
            string payloadStr = Encoding.Default.GetString(msg.Payload);
            if (isOpenLog)
            {
                Debug.Log("收到服务器消息" + msg.Type);
                Debug.Log("收到服务器消息" + payloadStr);
            }
            switch (msg.Type)
            {
                // A login reply starts with the failure interval, so the first look/ad check waits
                // failedRedPacketInterval seconds.
                case "login":
                    IsInitSuccess = true;
                    GCLogin gcLogin = JsonUtility.FromJson<GCLogin>(payloadStr);
                    playerId = gcLogin.id;
                    isHaveRedCash = gcLogin.hasRedPacket;
                    currRedPacketInterval = failedRedPacketInterval;
                    // The id is saved before SetPlayerMoney so that the server's balance is cached
                    // under the new id's key.
                    PlayerPrefs.SetString("PlayerId", playerId.ToString());
                    SetPlayerMoney(gcLogin.sumCash);
                    if (isOpenLog)
                    {
                        Debug.Log("用户ID:" + playerId);
                    }
                    // The record request and RefreshState run before the listener is told that
                    // initialization succeeded.
                    RequestCashRecord();
                    RefreshState();
                    if (redPacketListener != null)
                    {
                        redPacketListener.onInitSuccess();
                    }
                    break;

                case "look/ad/v2":
                    GCLookAd gcLookAd = JsonUtility.FromJson<GCLookAd>(payloadStr);
                    isHaveRedCash = gcLookAd.hasRedPacket;
                    // A successful check waits successRedPacketInterval before the next one; a
                    // failed check waits failedRedPacketInterval.
                    if (gcLookAd.hasRedPacket)
                    {
                        currRedPacketInterval = successRedPacketInterval;
                        ManagerMediator.AudioManager.PlayAudio(AudioId.HongBaoLaiLa);
                        // Called with false, so this plays the sound and refreshes the buttons but
                        // does not open the waiting window.
                        ShowWaitOpen();
                    }
                    else
                    {
                        currRedPacketInterval = failedRedPacketInterval;
                    }
                    break;
                case "cash/v2":

                    GCCash gcCash = JsonUtility.FromJson<GCCash>(payloadStr);
                    isHaveRedCash = gcCash.hasRedPacket;
                    SetPlayerMoney(gcCash.sumCash);
                    ShowHaveOpen(gcCash.redMoney);
                    // Setting the receive time after the request time makes the next
                    // WaitOpenHandler click go to the listener instead of resending.
                    lastReceiveRedTime = DateTime.Now;
                    break;
                case "game/pass/v2":
                    break;
                case "cash/trigger/v2":
                    GCCashTrigger gcCashTrigger = JsonUtility.FromJson<GCCashTrigger>(payloadStr);
                    // The balance is updated before ReceiveSubResult runs, so that handler
                    // displays the remaining amount.
                    SetPlayerMoney(gcCashTrigger.surplusCash);
                    if (msgHandleDic.ContainsKey(msg.Type))
                    {
                        msgHandleDic[msg.Type](gcCashTrigger);
                    }
                    break;
                case "cash/record/v2":
                    GCCashRecord cashRecord = JsonUtility.FromJson<GCCashRecord>(payloadStr);
                    if (lastCashRecord == null)
                    {
                        lastCashRecord = new CashRecord();
                    }
                    // createTime must be numeric milliseconds, which are added to a fixed base of
                    // 1970-01-01 08:00; for example, "1000" gives 08:00:01 on that day.
                    lastCashRecord.cashDate = new DateTime(1970, 1, 1, 8, 0, 0).AddMilliseconds(long.Parse(cashRecord.createTime)).ToString();
                    lastCashRecord.cashNum = cashRecord.cashNum;
                    // The uuid needs at least 8 characters: uuid "abcdef12xyz" with playerId 42
                    // gives "abcdef1242".
                    lastCashRecord.cashID = cashRecord.uuid.Substring(0, 8) + playerId;
                    // Refreshing here makes the record button appear now that lastCashRecord
                    // exists.
                    RefreshState();
                    break;
            }
        }
        private void RequestCashRecord()
        {
            new CGCashRecord().SendMessage();
        }
        /// <summary>
        /// 增加监听，如果已经有监听，就会被替换
        /// </summary>
        /// <param name="msgPath"></param>
        /// <param name="action"></param>
        private void AddListener(string msgPath, Action<GCBase> action)
        {
            // Adds a new handler or replaces the existing one for that path, so only one handler
            // ever runs per path.
            if (!msgHandleDic.ContainsKey(msgPath))
            {
                msgHandleDic.Add(msgPath, action);
            }
            else
            {
                msgHandleDic[msgPath] = action;
            }
        }

        private void RemoveListener(string msgPath)
        {
            // Does nothing when no handler is registered for the path.
            if (msgHandleDic.ContainsKey(msgPath))
            {
                msgHandleDic.Remove(msgPath);
            }
        }
        /// <summary>
        /// 检测是否链接服务器
        /// </summary>
        /// <returns></returns>
        private bool isConnectServer()
        {
            // Treats player id 0 as not logged in; only a login reply sets it.
            return playerId == 0 ? false : true;
        }

        private void RequestAD()
        {
            // -1 is sent as currentPassedID for every ad check.
            CGLookAd cgLookAd = new CGLookAd(-1);
            cgLookAd.SendMessage();
        }
        #endregion

        #region 界面管理
        /// <summary>
        /// Shows exactly one of getAD (a pending packet, with its shake playing) and getCash. The
        /// record button appears only once a record reply has arrived.
        /// </summary>
        public void RefreshState(bool isRefreshButton = true, bool isCanPlayRedPacketAnimation = true)
        {
            if (!isInit)
            {
                return;
            }
            getAD.SetActive(false);
            getCash.SetActive(false);
            if (isHaveRedCash)
            {
                getAD.SetActive(true);
                getADAnim.Play();
            }
            else
            {
                getCash.SetActive(true);
            }
            cashRecordBtn.gameObject.SetActive(lastCashRecord == null ? false : true);

            // Both idiom screens receive the same refresh signal, and the big-packet popup flag is
            // then reset.
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomMainUIRedPacketRefreshSignal.Dispatch(new RedPacketButtonParameter()
            {
                IsRefreshButton = true,
                IsCanPlayRedPacketAnimation = isCanPlayRedPacketAnimation
            });

            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomFillInTheBlankUIRedPacketRefreshSignal.Dispatch(new RedPacketButtonParameter()
            {
                IsRefreshButton = true,
                IsCanPlayRedPacketAnimation = isCanPlayRedPacketAnimation
            });
            Singleton<IdiomModel>.Instance.IsPopupBigRedPacket = false;
        }
        /// <summary>
        /// When clicked, this opens the waiting window behind the mask and reloads the native ad
        /// hidden, and the animation flag sent with the refresh is false. Otherwise, only the
        /// refresh runs, with animation allowed.
        /// </summary>
        private void ShowWaitOpen(bool isClick = false)
        {
            if (isClick)
            {
                mask.SetActive(true);
                ObjShowAnim(waitOpen.transform, true);
                haveOpen.SetActive(false);
                getADAnim.Play();
                IdiomSDKManager.cleanNative();
                IdiomSDKManager.loadNative();
                IdiomSDKManager.isShowNative = false;
            }
            RefreshState(false, !isClick);
        }

        /// <summary>
        /// Clearing the flag lets ShowHaveOneAnim play again. The waiting window shrinks and is
        /// hidden while the opened window grows, and the native ad shows only after the shrink, if
        /// it is ready.
        /// </summary>
        private void ShowHaveOpen(float moneyNum)
        {
            isHaveOneAnimHavePlay = false;
            getADAnim.Pause();
            mask.SetActive(true);
            ObjShowAnim(waitOpen.transform, false).OnComplete(() =>
            {
                waitOpen.SetActive(false);
                if (IdiomSDKManager.readyNative())
                {
                    IdiomSDKManager.isShowNative = true;
                    IdiomSDKManager.showNativeDown();
                }
            });
            ObjShowAnim(haveOpen.transform, true);
            currRedNum.text = moneyNum + "元";
            allRedNum.text = "余额：" + playerMoney + "元";
            // The balance sits at y 280 while the packet amount is visible; GetCashHandler hides
            // the amount and moves the balance to 200.
            allRedNum.transform.localPosition = new Vector3(0, 280, 0);
            currRedNum.gameObject.SetActive(true);
            RefreshState();

        }

        /// <summary>
        /// Closes whichever window is open. The one-shot CloseRedEnvelopeAction runs immediately
        /// for the opened window or after the shrink for the waiting one, and is cleared after it
        /// runs, so it fires at most once.
        /// </summary>
        private void CloseRedEnvelope()
        {
            AllSDKManager.CloseRedReport();
            ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
            if (haveOpen.activeSelf)
            {
                haveOpen.SetActive(false);
                mask.SetActive(false);
                if (CloseRedEnvelopeAction != null)
                {
                    CloseRedEnvelopeAction();
                    CloseRedEnvelopeAction = null;
                }
                IdiomSDKManager.cleanNative();
                IdiomSDKManager.loadNative();
                IdiomSDKManager.isShowNative = false;
            }
            if (waitOpen.activeSelf)
            {
                ObjShowAnim(waitOpen.transform, false).OnComplete(() =>
                {
                    waitOpen.SetActive(false);
                    mask.SetActive(false);
                    if (CloseRedEnvelopeAction != null)
                    {
                        CloseRedEnvelopeAction();
                        CloseRedEnvelopeAction = null;
                    }
                });

            }
            RefreshState(true, false);
            // Restarts the idiom packet timer only while the fill-in-the-blank UI is active;
            // GetCashHandler stops that timer.
            if (Singleton<UIModel>.Instance.IsUIActive(UIDefine.Name.IdiomFillInTheBlank))
            {
                Singleton<IdiomModel>.Instance.RestartCheckRedPackageTime();
            }
        }

        /// <summary>
        /// Reuses the opened window as a balance view, hiding the packet amount and pausing the
        /// idiom packet checks until CloseRedEnvelope.
        /// </summary>
        public void GetCashHandler()
        {
            mask.SetActive(true);
            ObjShowAnim(haveOpen.transform, true).OnComplete(() =>
            {
                if (IdiomSDKManager.readyNative())
                {
                    IdiomSDKManager.isShowNative = true;
                    IdiomSDKManager.showNativeDown();
                }
            });
            currRedNum.gameObject.SetActive(false);
            allRedNum.text = "余额：" + playerMoney + "元";
            allRedNum.transform.localPosition = new Vector3(0, 200, 0);
            Singleton<IdiomModel>.Instance.StopCheckRedPackage();
        }
        public void GetADHandler(bool isClick = false)
        {
            ShowWaitOpen(isClick);
        }
        /// <summary>
        /// Guarded by isHaveOneAnimHavePlay, which ShowHaveOpen resets. The item drops 200 units
        /// from y 452 in 0.5 s, waits 0.5 s, then shrinks to 0.3 while flying to getAD in 0.5 s,
        /// and finally hides itself and the mask and resumes the shake.
        /// </summary>
        private void ShowHaveOneAnim()
        {
            if (isHaveOneAnimHavePlay)
            {
                return;
            }
            haveOne.transform.localPosition = new Vector3(0, 452, 0);
            haveOne.transform.localScale = Vector3.one;
            haveOneAnim = DOTween.Sequence();
            haveOneAnim.Append(haveOne.transform.DOLocalMoveY(haveOne.transform.localPosition.y - 200, 0.5f));
            haveOneAnim.AppendInterval(0.5f);
            haveOneAnim.Append(haveOne.transform.DOScale(Vector3.one * 0.3f, 0.5f));
            haveOneAnim.Join(haveOne.transform.DOMove(getAD.transform.position, 0.5f));
            haveOneAnim.OnComplete(() =>
            {
                haveOne.gameObject.SetActive(false);
                mask.gameObject.SetActive(false);
                getADAnim.Play();
            });
            haveOne.SetActive(true);
            haveOneAnim.Play();
            isHaveOneAnimHavePlay = true;
        }
        /// <summary>
        /// 窗口出场/退场动画
        /// </summary>
        /// <returns></returns>
        Tween ObjShowAnim(Transform obj, bool state)
        {
            if (state)
            {
                obj.gameObject.SetActive(true);
                obj.localScale = Vector3.one * 0.5f;
                return obj.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
            }
            else
            {
                obj.localScale = Vector3.one * 1f;
                return obj.DOScale(Vector3.one * 0.1f, 0.2f).SetEase(Ease.InBack);
            }


        }
        private void WaitOpenHandler()
        {
            // At start both times are equal, so the first click calls onOpen. After OpenRedPacket,
            // the request time is later than the last receive time, so a click before the reply
            // resends; once the cash reply arrives, clicks go back to the listener.
            if ((lastQequestRedTime - lastReceiveRedTime).TotalSeconds > 0)
            {
                OpenRedPacket();
            }
            else
            {
                if (redPacketListener != null)
                {
                    redPacketListener.onOpen();
                }
            }
        }

        private void OpenCashTips()
        {
            // Strictly greater than: with a limit of 30, a balance of 30 shows the tips, while
            // 30.5 opens the withdrawal form.
            if (playerMoney > canGetCashLimit)
            {
                ShowFillInfo();
            }
            else
            {
                cashTips.SetActive(true);
                ObjShowAnim(cashTipsObj, true);
            }


        }
        private void CloseCashTips()
        {
            // The tips root is deactivated only after its window has shrunk.
            ObjShowAnim(cashTipsObj, false).OnComplete(() =>
            {
                cashTips.SetActive(false);
            });
        }
        private void ShowFillInfo()
        {
            ObjShowAnim(fillInfo.transform, true);
        }
        private void ShowSubInfo()
        {
            ObjShowAnim(SubInfo.transform, true);
        }


        /// <summary>
        /// Clears isHaveSub so the form can be submitted again. A success shows the bound account
        /// and an id built the same way as the record id, while a failure shows the server's tip;
        /// the balances and the record are then refreshed either way.
        /// </summary>
        private void ReceiveSubResult(GCBase msg)
        {
            isHaveSub = false;
            GCCashTrigger gpr = msg as GCCashTrigger;
            if (gpr.isCash)
            {
                ShowSubInfo();
                acountText.text = acountInput.text + "（已绑定）";
                idText.text = gpr.uuid.Substring(0, 8) + playerId;
            }
            else
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(gpr.TIP);
            }
            RefreshState();
            allRedNum.text = "余额：" + playerMoney + "元";
            cashNum.text = playerMoney + "元";
            new CGCashRecord().SendMessage();
        }
        /// <summary>
        /// Shared by the close buttons of both the form and the result panel; it closes whichever
        /// panels are active, including the record.
        /// </summary>
        private void CloseInfo()
        {
            if (fillInfo.activeSelf)
            {
                ObjShowAnim(fillInfo.transform, false).OnComplete(() =>
                {
                    fillInfo.SetActive(false);
                });
            }
            if (SubInfo.activeSelf)
            {
                ObjShowAnim(SubInfo.transform, false).OnComplete(() =>
                {
                    SubInfo.SetActive(false);
                });
            }
            if (cashRecord.activeSelf)
            {
                CloseCashRecord();
            }
        }

        /// <summary>
        /// Checks run in order: name, account and phone must be non-empty, and the phone must be
        /// exactly 11 characters, so a 10-character entry is rejected. isHaveSub blocks repeat
        /// sends until a reply arrives or a network error occurs.
        /// </summary>
        private void OnSubInfoHandle()
        {
            if (isHaveSub)
            {
                return;
            }
            if (nameInput.text == string.Empty)
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("请输入姓名");
                return;
            }
            if (acountInput.text == string.Empty)
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("请输入支付宝账号");
                return;
            }
            if (phoneInput.text == string.Empty)
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("请输入手机号");
                return;
            }
            if (phoneInput.text.Length != 11)
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("请输入正确的手机号");
                return;
            }
            isHaveSub = true;
            CGCashTrigger cashTrigger = new CGCashTrigger(acountInput.text, phoneInput.text, nameInput.text);
            cashTrigger.SendMessage();
        }

        /// <summary>
        /// Shows nothing until a record reply has arrived. The amount displayed is canGetCashLimit,
        /// the same value CGCashTrigger requests.
        /// </summary>
        private void OpenCashRecord()
        {
            if (lastCashRecord == null)
            {
                return;
            }
            ObjShowAnim(cashRecord.transform, true);
            recordID.text = "订单号:" + lastCashRecord.cashID;
            recordDate.text = "日期:" + lastCashRecord.cashDate;
            recordCashNum.text = "金额:" + canGetCashLimit + "元";
        }
        private void CloseCashRecord()
        {
            ObjShowAnim(cashRecord.transform, false).OnComplete(() =>
            {
                cashRecord.SetActive(false);
            });
        }
        #region 监听
        /// <summary>
        /// One-shot callback for when the red-packet window closes; CloseRedEnvelope clears it
        /// after invoking it.
        /// </summary>
        public System.Action CloseRedEnvelopeAction;
        /// <summary>
        /// Stops ShowHaveOneAnim from replaying until ShowHaveOpen clears it.
        /// </summary>
        bool isHaveOneAnimHavePlay;
        /// <summary>
        /// True while a withdrawal request is waiting for its reply; the network error handler and
        /// ReceiveSubResult clear it.
        /// </summary>
        bool isHaveSub;
        #endregion
        #region 界面配置
        /// <summary>
        /// 点击领取红包
        /// </summary>
        [SerializeField]
        public GameObject getAD;
        /// <summary>
        /// 点击领取红包按钮
        /// </summary>
        [SerializeField]
        Button getAdButton;
        /// <summary>
        /// 可领取提示
        /// </summary>
        [SerializeField]
        GameObject getCash;
        /// <summary>
        /// 可领取提示按钮
        /// </summary>
        [SerializeField]
        Button getCashButton;
        /// <summary>
        /// 全屏遮罩
        /// </summary>
        [SerializeField]
        GameObject mask;

        /// <summary>
        /// 等待开启窗口
        /// </summary>
        [SerializeField]
        GameObject waitOpen;
        /// <summary>
        /// 等待开启窗口开启按钮
        /// </summary>
        [SerializeField]
        Button waitOpenClickButton;
        /// <summary>
        /// 等待开启窗口右下角关闭按钮
        /// </summary>
        [SerializeField]
        Button waitOpenCloseButton;
        /// <summary>
        /// Written, together with getRedPacketTip2, by SetGetRedPacketTips.
        /// </summary>
        [SerializeField]
        Text getRedPacketTip1;
        [SerializeField]
        Text getRedPacketTip2;
        /// <summary>
        /// 已经开启窗口
        /// </summary>
        [SerializeField]
        GameObject haveOpen;
        /// <summary>
        /// 已经开启窗口右下角关闭按钮
        /// </summary>
        [SerializeField]
        Button haveOpenCloseButton;
        /// <summary>
        /// 查看提现记录
        /// </summary>
        [SerializeField]
        Button getCashRecordButton;

        /// <summary>
        /// Opens either the withdrawal form or the threshold tips, depending on the balance.
        /// </summary>
        [SerializeField]
        Button haveOpenGetCashButton;

        /// <summary>
        /// 随机的金币数量
        /// </summary>
        [SerializeField]
        GameObject haveOne;

        /// <summary>
        /// 提现提示窗口
        /// </summary>
        [SerializeField]
        GameObject cashTips;


        /// <summary>
        /// 当前获得的红包金额
        /// </summary>
        [SerializeField]
        Text currRedNum;

        /// <summary>
        /// 玩家总金额
        /// </summary>
        [SerializeField]
        public Text cashNum;

        /// <summary>
        /// 提示找到限额文字
        /// </summary>
        [SerializeField]
        Text waitOpenDesc;

        /// <summary>
        /// 账户余额文本
        /// </summary>
        [SerializeField]
        Text allRedNum;

        /// <summary>
        /// Visible only when lastCashRecord is set.
        /// </summary>
        [SerializeField]
        GameObject cashRecordBtn;

        #region 填写信息界面
        /// <summary>
        /// 红包界面根节点
        /// </summary>
        [SerializeField]
        GameObject RedEnvelope;
        /// <summary>
        /// 填写信息窗口
        /// </summary>
        [SerializeField]
        GameObject fillInfo;
        /// <summary>
        /// 提交信息按钮
        /// </summary>
        [SerializeField]
        Button subFillInfoButton;
        /// <summary>
        /// 关闭信息按钮
        /// </summary>
        [SerializeField]
        Button closeFillInfoButton;
        /// <summary>
        /// 姓名输入
        /// </summary>
        [SerializeField]
        InputField nameInput;
        /// <summary>
        /// 账号输入
        /// </summary>
        [SerializeField]
        InputField acountInput;
        /// <summary>
        /// 手机号码输入
        /// </summary>
        [SerializeField]
        InputField phoneInput;
        /// <summary>
        /// 填写完信息后显示的界面
        /// </summary>
        [SerializeField]
        GameObject SubInfo;
        /// <summary>
        /// 退出提交信息界面
        /// </summary>
        [SerializeField]
        Button closeSubInfoButton;
        /// <summary>
        /// 绑定支付宝的文本
        /// </summary>
        [SerializeField]
        Text acountText;
        /// <summary>
        /// 提现ID
        /// </summary>
        [SerializeField]
        Text idText;
        #endregion
        /// <summary>
        /// 记录界面
        /// </summary>
        [SerializeField]
        GameObject cashRecord;
        /// <summary>
        /// 记录界面关闭按钮
        /// </summary>
        [SerializeField]
        Button closeCashRecordButton;
        /// <summary>
        /// 所有的提现文本
        /// </summary>
        [SerializeField]
        Text[] cashMaxNumTexts;
        /// <summary>
        /// 记录界面ID
        /// </summary>
        [SerializeField]
        Text recordID;
        /// <summary>
        /// 记录界面日期
        /// </summary>
        [SerializeField]
        Text recordDate;
        /// <summary>
        /// 记录界面提现金额
        /// </summary>
        [SerializeField]
        Text recordCashNum;

        /// <summary>
        /// 提现提示关闭按钮
        /// </summary>
        [SerializeField]
        Button closeCashTipsButton;

        /// <summary>
        /// Looked up by name under getAD in Awake; it is the part the shake sequence rotates.
        /// </summary>
        GameObject getADIcon;
        #endregion
        #region 动画
        Sequence haveOneAnim;
        Sequence getADAnim;
        Transform cashTipsObj;
        /// <summary>
        /// Amplitude in degrees for the shake: -1 times gives -30 and 0.5 times gives 15.
        /// </summary>
        const float animEuler = 30;
        /// <summary>
        /// Duration of each shake step in seconds.
        /// </summary>
        const float animTime = 0.05f;

        #endregion

        #endregion

        #region 红包管理

        /// <summary>
        /// Set by the first Awake and read by every request class.
        /// </summary>
        public static RedPacketManager Instance;
        /// <summary>
        /// Set to true by the first login reply; no code shown here sets it back to false.
        /// </summary>
        public static bool IsInitSuccess;
        /// <summary>
        /// 上次红包检测时间
        /// </summary>
        DateTime LastCashADTime;

        /// <summary>
        /// Stays 0 until the login reply, and CGBase treats 0 as not connected.
        /// </summary>
        public int playerId;

        bool isInit;
        private string url;
        bool isOpenLog;
        /// <summary>
        /// Compared with lastReceiveRedTime in WaitOpenHandler to detect a cash request that has
        /// not been answered.
        /// </summary>
        DateTime lastQequestRedTime;
        DateTime lastReceiveRedTime;
        private DeviceInfo deviceInfo;
        /// <summary>
        /// Starts at 0 and is set from the success or failure interval by the login and look/ad
        /// replies.
        /// </summary>
        float currRedPacketInterval;
        float successRedPacketInterval;
        float failedRedPacketInterval;
        /// <summary>
        /// Null until the first cash/record/v2 reply; RefreshState and OpenCashRecord both depend
        /// on this.
        /// </summary>
        private CashRecord lastCashRecord;
        private float playerMoney;
        private string fakerPackName;
        /// <summary>
        /// True while the server reports a pending packet; CheckRedPacket and RefreshState both
        /// branch on it.
        /// </summary>
        public bool isHaveRedCash;

        private RedPacketListener redPacketListener;

        /// <summary>
        /// Marks the last prompt or check, and throttles repeated prompts in CheckRedPacket.
        /// </summary>
        DateTime currRedTriggerTimer;
        /// <summary>
        /// 红包版本
        /// </summary>
        public const string VERSION = "1.1.0";
        #endregion
    }
}
