/*
 * Keeps one friend's id, name, picture and score, and talks to the Graph API through FB.API calls
 * whose replies arrive in the matching callbacks. The picture request retries itself on error.
 * GetScore's callback takes the first object inside the reply's brackets, reads its score and
 * compares it with the static targetScore, which SetScore writes. On a match, an id that is in
 * both invite lists is recorded once as a success in the shared FaceBookPluginsManage.instace
 * lists and dropped from the pending list.
 */
using UnityEngine;
using Facebook.MiniJSON;
using System.Collections.Generic;
public class FBFriendsData
{
    /// <summary>
    /// The identifier.
    /// </summary>
    public string id;
    /// <summary>
    /// The name.
    /// </summary>
    public string name;
    /// <summary>
    /// The texture.
    /// </summary>
    public Texture picture;

    /// <summary>
    /// The score.
    /// </summary>
    public long score = 0;

    /// <summary>
    /// The target score.
    /// </summary>
    public static long targetScore = 9999;
    /// <summary>
    /// The target texture.
    /// </summary>
    public Texture targetTexture;

    /// <summary>
    /// Gets the FB pciture by identifier.
    /// </summary>
    public void GetFBPcitureById()
    {
        // The reply goes to GetPictureCallBack, which stores the texture in picture.
        FB.API(@FBUtil.GetPictureURL(id, 128, 128), Facebook.HttpMethod.GET, GetPictureCallBack);
    }


    /// <summary>
    /// Gets the score.
    /// </summary>
    public void GetScore()
    {
        Dictionary<string, string> query = new Dictionary<string, string>();
        query["score"] = 10.ToString();
        FB.API(@"/" + id + "/scores", Facebook.HttpMethod.GET, GetScoreCallBack, query);
    }


    #region facebook  Call Back
    public void GetPictureCallBack(FBResult result)
    {
        FbDebug.Log("MyPictureCallback");
        if (result.Error != null)
        {
            Debug.Log("MyPictureCallback....." + result.Error);
            // Reissues the same request with this method as its callback again, and nothing counts
            // the attempts.
            FB.API(@FBUtil.GetPictureURL(id, 128, 128), Facebook.HttpMethod.GET, GetPictureCallBack);
            return;
        }

        Debug.Log("MyPictureCallback success ....." + result.Text);

        picture = result.Texture;

        picture.name = "loading texture...";
        Debug.Log("picture name=" + picture.name);
    }



    public void GetScoreCallBack(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("get score  error: " + result.Error);
            return;
        }

        Debug.Log("score  Result: " + result.Text);


        // Takes the text between the first "[" and the first "]". For example,
        // {"data":[{"score":9999}]} gives {"score":9999}, so only the first entry is read, and
        // only when it holds no nested brackets.
        int start = result.Text.IndexOf("[");
        int end = result.Text.IndexOf("]");
        if (start == -1)
        {
            return;
        }

        string text = result.Text.Substring(start + 1, end - start - 1);
        Debug.Log("text  Result: " + text);

        Dictionary<string, object> dicScore = Json.Deserialize(text) as Dictionary<string, object>;
        if (dicScore == null || !dicScore.ContainsKey("score"))
        {
            return;
        }

        object objectScore = dicScore["score"];
        // The cast needs the boxed value to be a long, which is how MiniJSON returns whole
        // numbers.
        score = (long)objectScore;

        if (score == targetScore)
        {
            Debug.Log("score =: " + score);
            // Counts only for an id that is both still pending and in the inviteable list.
            if (FaceBookPluginsManage.instace.invitefriendsIDList.Contains(id)
                && FaceBookPluginsManage.instace.inviteableFriendList.Contains(id))
            {
                Debug.Log("invitefriendsIDList contians: " + score);
                // Stops a second matching reply from adding the id twice or calling
                // OnNewInviteSuccessCallBack again.
                if (!FaceBookPluginsManage.instace.invitedSuccessFBIdList.Contains(id))
                {
                    FaceBookPluginsManage.instace.invitedSuccessFBIdList.Add(id);
                    FaceBookPluginsManage.instace.remainUseableFBIdList.Add(id);
                    FaceBookPluginsManage.instace.OnNewInviteSuccessCallBack();
                    Debug.Log("invite Success ......");

                }
                // Removed from the pending list whether or not it was just recorded.
                FaceBookPluginsManage.instace.invitefriendsIDList.Remove(id);
            }

        }
        else
        {
            Debug.Log("score !=: " + score);
        }

    }


    /// <summary>
    /// Sets the score.
    /// </summary>
    public void SetScore()
    {

        Dictionary<string, string> query = new Dictionary<string, string>();
        // Writes the same value that GetScoreCallBack compares against, so a later read of this
        // friend matches.
        query["score"] = targetScore.ToString();
        FB.API(@"/" + id + "/scores", Facebook.HttpMethod.POST, SetScoreCallBack, query);

    }

    public void SetScoreCallBack(FBResult result)
    {
        // Only logs the reply; an error here changes no state.
        Debug.Log("set  score  Result: " + result.Text);
    }
    #endregion

}
