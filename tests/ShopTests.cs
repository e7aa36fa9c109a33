/*
 * Drives the shop, ads and online check through Play and Program and asserts on the returned
 * status text, the log and the saved file. Play.Start or Play.Reset begins each test. Some tests
 * also change shared statics such as WebRequest.DefaultWebProxy, Advertisement.ready,
 * Advertisement.result and UnityPurchasing.owned, or Ads.timeSave through reflection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Counts occurrences by splitting the log on the text. For example, "a X b X" split on "X"
    /// gives three parts, so the result is 2.
    /// </summary>
    static int Logged(string text)
    {
        return Play.log.ToString().Split(text).Length - 1;
    }

    static string Saved()
    {
        return File.ReadAllText(Path.Combine(Application.persistentDataPath, "data.dat"));
    }

    [Fact]
    public void UnlockTextShowsEachOutfitsState()
    {
        Play.Start();
        Assert.DoesNotContain("unlock", Program.Status());
        // Each Next moves to the next outfit. Its unlock caption depends on whether it is owned
        // and whether the online check passed.
        Assert.Contains("unlock \"Online To\\nUnlock\"", Play.Run("CloneEri.Next"));
        Assert.Contains("unlock \"Tap To\\nUnlock\"", Play.Run("CloneEri.Next"));
        Assert.Contains("unlock \"Please\\nUnlock\\nGirl!\"", Play.Run("UIMainSceneManager.StartNewScene"));

        // A network that never answers counts as offline within seconds.
        TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        IWebProxy proxy = WebRequest.DefaultWebProxy;
        WebRequest.DefaultWebProxy = new WebProxy("http://" + silent.LocalEndpoint);
        Stopwatch watch = Stopwatch.StartNew();
        string status = Play.Run("CloneEri.Next false");
        // The proxy is restored before the asserts so a failing assert doesn't leave the dead
        // proxy in place for later tests.
        WebRequest.DefaultWebProxy = proxy;
        silent.Stop();
        Assert.Contains("Online To", status);
        Assert.InRange(watch.Elapsed.TotalSeconds, 0, 10);

        // A page that comes in two parts on a slow network is still read whole, so she is online.
        TcpListener slow = new TcpListener(IPAddress.Loopback, 0);
        slow.Start();
        WebRequest.DefaultWebProxy = new WebProxy("http://" + slow.LocalEndpoint);
        Task serve = Task.Run(() =>
        {
            using (TcpClient client = slow.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                // A single read takes in the proxied request before the server answers.
                stream.Read(new byte[4096], 0, 4096);
                string page = "<html itemtype=\"http://schema.org/WebPage\">";
                // Content-Length counts the whole page, since ASCII gives one byte per character.
                // Only the first 20 characters go out with the headers.
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + page.Length + "\r\n\r\n" + page.Substring(0, 20));
                stream.Write(head, 0, head.Length);
                // The 300 ms pause splits the body across two writes, so a reader that stopped
                // after the first chunk would see an incomplete page.
                Thread.Sleep(300);
                stream.Write(Encoding.ASCII.GetBytes(page.Substring(20)));
            }
        });
        status = Play.Run("CloneEri.Next", "CloneEri.Next false");
        WebRequest.DefaultWebProxy = proxy;
        // Waiting makes sure the server has sent everything and closed before its listener is
        // stopped.
        serve.Wait();
        slow.Stop();
        Assert.DoesNotContain("unlock", status);
    }

    [Fact]
    public void BuyOutfitOffersAVideoForALockedOutfitAndSaysOfflineForAnOwnedOne()
    {
        Play.Start();
        // The starting outfit is owned, so buying it reports offline instead of offering anything.
        Assert.Contains("unlock \"You are\\nOffline\"", Play.Run("UIInApAndAds.BuyOutfit"));
        Assert.Contains("| ads panel with button", Play.Run("CloneEri.Next false", "UIInApAndAds.BuyOutfit"));
        Advertisement.ready = false;
        // When no ad is ready, the panel is shown without its button.
        Assert.Contains("| ads panel |", Play.Run("UIInApAndAds.BuyOutfit"));
    }

    [Fact]
    public void AFinishedVideoUnlocksTheOutfitForTheRunAndOnlyOnce()
    {
        Play.Start();
        Play.Run("CloneEri.Next false");
        // Skipped and Failed results both leave the outfit locked with its Tap To caption.
        foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.result = result;
            Assert.Contains("Tap To", Play.Run("Ads.ShowRewardedAd"));
        }
        Advertisement.result = ShowResult.Finished;
        Assert.DoesNotContain("unlock", Play.Run("Ads.ShowRewardedAd"));
        Assert.Contains("| ads panel |", Play.Run("UIInApAndAds.BuyOutfit"));
        Assert.StartsWith("AR |", Play.Run("UIMainSceneManager.StartNewScene"));
        Assert.DoesNotContain("bikini", Saved());
    }

    [Fact]
    public void AnOutfitStaysLockedUnpaidAndIsSavedWhenPaid()
    {
        Play.Start();
        Assert.Contains("Tap To", Play.Run("CloneEri.Next false", "UIInApAndAds.BuyEriNow"));
        // Paying fails here, and the failure is logged exactly once while the outfit stays locked
        // and unsaved.
        Assert.Equal(1, Logged("OnPurchaseFailed: FAIL. Product: 'bikini'"));
        Assert.DoesNotContain("bikini", Saved());

        Assert.Equal(PurchaseProcessingResult.Complete, UnityPurchasing.Pay("bikini"));
        Assert.DoesNotContain("unlock", Program.Status());
        Assert.Contains("\"bikini\":true", Saved());
    }

    [Fact]
    public void PaidNoAdsIsSavedRemovesTheBannerAndPassesTheOnlineCheck()
    {
        Play.Start();
        // Starting the purchase alone doesn't grant noads; only the Pay call completes it.
        Play.Run("Inap.BuyAds");
        Assert.False(SaveGame.noads);
        UnityPurchasing.Pay("noads");
        Assert.Contains("\"noads\":true", Saved());
        Assert.DoesNotContain("banner", Play.Run("UIMainSceneManager.StartNewScene"));
        // Owning noads is enough for the outfit check to show no unlock text after going back and
        // moving on.
        Assert.DoesNotContain("unlock", Play.Run("UIMainSceneManager.Back", "CloneEri.Next"));
        Assert.StartsWith("AR |", Play.Run("UIMainSceneManager.StartNewScene"));
    }

    [Fact]
    public void AnOwnedNoAdsIsRestoredAtStoreStart()
    {
        Play.Reset();
        // The store reports noads as already owned before startup, so Program.Start restores it
        // without a new purchase.
        UnityPurchasing.owned = new[] { "noads" };
        Program.Start();
        Assert.True(SaveGame.noads);
        Assert.DoesNotContain("banner", Play.Run("Inap.RestorePurchases"));
        Assert.Equal(1, Logged("RestorePurchases FAIL. Not supported on this platform. Current = Android"));
    }

    [Fact]
    public void EachSceneShowsABannerAndAnInterstitialAtMostEveryHundredSeconds()
    {
        Play.Start();
        Assert.Contains("| banner", Program.Status());
        // The first scene shows a banner and one interstitial.
        Assert.Equal(1, Logged("Interstitial shown"));
        Assert.Contains("| banner", Play.Run("UIMainSceneManager.StartNewScene"));
        Assert.Equal(1, Logged("Banner destroyed"));
        // A second scene replaces the banner but shows no new interstitial, because too little
        // time has passed.
        Assert.Equal(1, Logged("Interstitial shown"));

        FieldInfo timeSave = typeof(Ads).GetField("timeSave", BindingFlags.Static | BindingFlags.NonPublic);
        // Setting the saved time 100 seconds back makes the next scene change eligible for another
        // interstitial.
        timeSave.SetValue(null, DateTime.Now.AddSeconds(-100));
        Play.Run("UIMainSceneManager.Back");
        Assert.Equal(2, Logged("Banner destroyed"));
        Assert.Equal(2, Logged("Interstitial shown"));
    }
}
