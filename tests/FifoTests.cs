/*
 * Checks SOLMEZA_GameFifo, the static message channel to the launcher. It covers requests and
 * answers, controller lines routed to a device and player, key presses turned into menu strings,
 * pairing QR textures, and the disabled state when nothing listens. Connected starts the launcher,
 * then initialises and empties the channel. NextMsg steps a frame and polls GetMsg(false) until a
 * message arrives.
 */
using UnityEngine;
using Xunit;

public class FifoTests
{
    static StandIns.GameZoneLauncher Connected()
    {
        Stage.Reset();
        StandIns.GameZoneLauncher zone = Stage.Launcher();
        SOLMEZA_GameFifo.InitGameFifo();
        SOLMEZA_GameFifo.ClearMsg();
        Assert.True(SOLMEZA_GameFifo.EnableFifo);
        return zone;
    }

    static string NextMsg()
    {
        string msg = "";
        Stage.Frames(1);
        // The lambda assigns msg on every poll, so the return value is the first non-empty
        // message, or else the last read.
        Stage.Until(() => (msg = SOLMEZA_GameFifo.GetMsg(false)) != string.Empty);
        return msg;
    }

    [Fact]
    public void LauncherAnswersARequestAndTheLicenceIsTrial()
    {
        Connected();
        SOLMEZA_GameFifo.SendMsg("License");
        // Answers come back in request order. One more frame after both leaves the channel empty,
        // so each answer is delivered once.
        Assert.Equal("License\tTrial", NextMsg());
        SOLMEZA_GameFifo.SendMsg("UserInfo");
        Assert.Equal("UserInfo:player.001\t0", NextMsg());
        Stage.Frames(1);
        Assert.Equal(string.Empty, SOLMEZA_GameFifo.GetMsg(false));
    }

    [Fact]
    public void ControllerLineReachesItsDeviceAndPlayer()
    {
        StandIns.GameZoneLauncher zone = Connected();
        zone.Send("2P_Key:Enter");
        Assert.Equal("2P_Key:Enter", NextMsg());
        // The 2P_ prefix routes the line to device 2, which stores it without the prefix. GetMsg2P
        // returns the full line, and the 1P getter sees nothing.
        Assert.Equal("Key:Enter", SOLMEZA_GameFifo.Devices[2].FifoMessage);
        Assert.Equal("2P_Key:Enter", SOLMEZA_GameFifo.GetMsg2P(false));
        Assert.Equal(string.Empty, SOLMEZA_GameFifo.GetMsg1P(false));

        zone.Send("1P_DevStat:1");
        NextMsg();
        // DevStat:1 gives Connected and DevStat:0 gives Disconnected.
        Assert.Equal(enumDeviceStatus.Connected, SOLMEZA_GameFifo.Devices[1].Status);
        zone.Send("1P_DevStat:0");
        NextMsg();
        Assert.Equal(enumDeviceStatus.Disconnected, SOLMEZA_GameFifo.Devices[1].Status);
    }

    [Fact]
    public void KeyPressBecomesTheMenuString()
    {
        Connected();
        Input.PressKey(KeyCode.LeftArrow);
        // With true, GetMsg reports the pressed left arrow as Key:Left, while the launcher channel
        // stays empty.
        Assert.Equal("Key:Left", SOLMEZA_GameFifo.GetMsg(true));
        Assert.Equal(string.Empty, SOLMEZA_GameFifo.GetMsg(false));
        Stage.Frames(1);
        Input.PressKey(KeyCode.Return);
        Assert.True(SOLMEZA_GameFifo.DetectEnter());
        Assert.Equal("Key:Enter", SOLMEZA_GameFifo.GetMsg1P(true));
    }

    [Fact]
    public void PairingStringBecomesAQrTexture()
    {
        Connected();
        // The texture is cleared first, so the wait below can only pass once a new one is built.
        SOLMEZA_GameFifo.Devices[1].QREncodeTexture = null;
        SOLMEZA_GameFifo.GetQRString(1);
        Assert.True(Stage.Until(() => SOLMEZA_GameFifo.GetMsg(false) == "" && SOLMEZA_GameFifo.Devices[1].QREncodeTexture != null));
        Texture2D qr = SOLMEZA_GameFifo.Devices[1].QREncodeTexture;
        // The QR texture must be square and wider than 100 pixels.
        Assert.True(qr.width > 100 && qr.width == qr.height);
    }

    [Fact]
    public void WithoutTheLauncherTheFifoIsOffAndSendsNothing()
    {
        Stage.Reset();
        // Nothing listens on a free port, so InitGameFifo must leave EnableFifo off and SendMsg
        // must bring no answer.
        System.Environment.SetEnvironmentVariable("GAMEZONE_ENDPOINT", "127.0.0.1:" + PlatformTests.FreePort());
        SOLMEZA_GameFifo.InitGameFifo();
        Assert.False(SOLMEZA_GameFifo.EnableFifo);
        SOLMEZA_GameFifo.SendMsg("License");
        Stage.Frames(2);
        Assert.Equal(string.Empty, SOLMEZA_GameFifo.GetMsg(false));
    }
}
