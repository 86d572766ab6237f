/*
 * The game's own wrapper of the Facebook SDK: login, feed and screenshot sharing, and the invite-to-unlock
 * scheme. The invite lists are the ones ChapterDataHandle saves; inviteableFriendList holds the friends the
 * player can still invite, as the SDK reports them after login. Login also writes the player's own score and
 * reads each invited friend's score (FBFriendsData), which records the friends who accepted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SaveDataTools;
using Scripts.Com.Game.IO.DataSave;
using UnityEngine;

public class FaceBookPluginsManage
{
    public static FaceBookPluginsManage instace = new FaceBookPluginsManage();

    public bool isLogIn;

    public List<string> inviteableFriendList = new List<string>();

    private static ChapterMessageData Saved
    {
        get { return GameData.GetDataMessage<ChapterMessageData, ChapterDataHandle>(); }
    }

    /// <summary>
    /// 已邀请、等待接受的好友
    /// </summary>
    public List<string> invitefriendsIDList { get { return Saved.invitefriendsIDList; } }

    /// <summary>
    /// 已邀请成功的好友
    /// </summary>
    public List<string> invitedSuccessFBIdList { get { return Saved.invitedSuccessFBIdList; } }

    /// <summary>
    /// 邀请成功、还未用来解锁的好友
    /// </summary>
    public List<string> remainUseableFBIdList { get { return Saved.remainUseableFBIdList; } }

    public void CallFBLogin(Action onLogIn)
    {
        FB.Login("email,publish_actions", result =>
        {
            isLogIn = FB.IsLoggedIn;
            if (isLogIn)
            {
                FB.API("/me/friends", Facebook.HttpMethod.GET, GetFriendsCallBack);
                new FBFriendsData { id = "me" }.SetScore();
                onLogIn();
            }
            else Debug.Log("FB login failed: " + result.Error);
        });
    }

    /// <summary>
    /// 记下可邀请的好友，再读取每个已邀请好友的分数
    /// </summary>
    private void GetFriendsCallBack(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("FB friends failed: " + result.Error);
            return;
        }
        Dictionary<string, object> reply = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
        inviteableFriendList.Clear();
        foreach (object friend in (List<object>)reply["data"])
        {
            inviteableFriendList.Add(((Dictionary<string, object>)friend)["id"].ToString());
        }
        foreach (string id in invitefriendsIDList)
        {
            new FBFriendsData { id = id }.GetScore();
        }
    }

    public void CallFBFeed()
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        form["message"] = Scripts.Com.Game.Consts.UIConst.Facebook;
        FB.API("/me/feed", Facebook.HttpMethod.POST, LogResult, form);
    }

    /// <summary>
    /// 帧末截屏并上传到相册
    /// </summary>
    public IEnumerator TakeScreenshot()
    {
        yield return new WaitForEndOfFrame();
        Dictionary<string, string> form = new Dictionary<string, string>();
        form["message"] = Scripts.Com.Game.Consts.UIConst.Facebook;
        FB.API("/me/photos", Facebook.HttpMethod.POST, LogResult, form);
    }

    /// <summary>
    /// 邀请好友，发出的邀请记入invitefriendsIDList
    /// </summary>
    public void CallAppRequestAsFriendSelector()
    {
        FB.AppRequest(Scripts.Com.Game.Consts.UIConst.Facebook, result =>
        {
            if (result.Error != null)
            {
                Debug.Log("FB invite failed: " + result.Error);
                return;
            }
            Dictionary<string, object> reply = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
            if (reply == null || !reply.ContainsKey("to")) return;
            foreach (object id in (List<object>)reply["to"])
            {
                if (!invitefriendsIDList.Contains(id.ToString())) invitefriendsIDList.Add(id.ToString());
            }
            GameData.Save<ChapterDataHandle>();
        });
    }

    /// <summary>
    /// 有好友接受了邀请
    /// </summary>
    public void OnNewInviteSuccessCallBack()
    {
        GameData.Save<ChapterDataHandle>();
    }

    /// <summary>
    /// 用掉num个邀请成功的好友
    /// </summary>
    public void UseInviteSuccess(int num)
    {
        remainUseableFBIdList.RemoveRange(0, Math.Min(num, remainUseableFBIdList.Count));
        GameData.Save<ChapterDataHandle>();
    }

    private void LogResult(FBResult result)
    {
        Debug.Log(result.Error ?? result.Text);
    }
}
