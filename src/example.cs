/*
 * Sample MonoBehaviour for the RedPacketManager singleton. Start gives it a local config, turns
 * logging on, sets the interval, cash-limit, package-name and tip values, and calls Show. Key A
 * calls CheckRedPacket and key S calls OpenRedPacket. Three public methods show alternative Init
 * calls.
 */
using UnityEngine;

public class example : MonoBehaviour
{
    private jalrorio.RemoteConfig remoteConfig;
    /// <summary>
    /// Used only by InitFun3; Start builds its own URL array for the config instead.
    /// </summary>
    private string[] remoteUrls = new string[] { "https://config.example/redpacket/" };
    // Use this for initialization
    void Start()
    {
        remoteConfig = new jalrorio.RemoteConfig();
        remoteConfig.remoteUrl = new string[] { "https://config.example/redpacket/" };
        jalrorio.RedPacketManager.Instance.SetLocalRedPacketConfig(remoteConfig);

        jalrorio.RedPacketManager.Instance.IsOpenLog(true);
        // The numbers are passed to the manager as given.
        jalrorio.RedPacketManager.Instance.SetWaitOpenTriggerInterval(10);
        jalrorio.RedPacketManager.Instance.SetMaxCashLimit(100);
        jalrorio.RedPacketManager.Instance.Show();
        jalrorio.RedPacketManager.Instance.SetFakerPackName("cn.word.idiom.dy");

        jalrorio.RedPacketManager.Instance.SetGetRedPacketTips("在某种情况下触发红包");
    }

    // Update is called once per frame
    void Update()
    {
        // Because of else-if, at most one of the two calls happens per frame, and A takes
        // priority.
        if (Input.GetKeyDown(KeyCode.A))
        {
            jalrorio.RedPacketManager.Instance.CheckRedPacket();
        }
        else if (Input.GetKeyDown(KeyCode.S))
        {
            jalrorio.RedPacketManager.Instance.OpenRedPacket();
        }
    }

    public void InitFun1()
    {
        // The three Init variants differ in their first two arguments (a string with a {0} slot,
        // null or true, or the URL array); all pass 50 and 30.
        jalrorio.RedPacketManager.Instance.Init("https://game.example/redpacket/{0}.json", null, 50, 30);
    }

    public void InitFun2()
    {
        jalrorio.RedPacketManager.Instance.Init(null, true, 50, 30);
    }
    public void InitFun3()
    {
        jalrorio.RedPacketManager.Instance.Init(remoteUrls, null, 50, 30);
    }
}
