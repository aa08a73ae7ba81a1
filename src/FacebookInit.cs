/*
 * Initializes the Facebook SDK when the component starts, and logs in with the public_profile
 * permission if there is no session yet. It then requests the user's first name and large profile
 * picture URL. The callbacks are static, so the label assigned in the inspector is copied into a
 * static field where they can reach it. Results land in static fields that other code can read.
 */
using UnityEngine;

using Facebook;

public class FacebookInit : MonoBehaviour
{
    public static bool _loggedin;
    public WWW jsonTest;
    public NGUIVector _fbText;

    static NGUIVector FBTEXT;
    public static string FBNAME;
    public static string FBAVATARURL;

    void Start()
    {
        FBTEXT = _fbText;
        Debug.Log("Facebook Init");
        FB.Init(SetInit, OnHideUnity);
    }

    /// <summary>
    /// Pauses game time while the SDK reports the game hidden, and restores normal speed when it is
    /// shown again.
    /// </summary>
    static void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    static void SetInit()
    {
        if (FB.IsLoggedIn)
        {
            Debug.Log("Facebook: Already logged in");
            // Both requests run asynchronously, so FBNAME and FBAVATARURL stay unset until their
            // callbacks succeed.
            FB.API("/me?fields=id,first_name", HttpMethod.GET, APICallback);
            FB.API("/me/picture?redirect=0&type=large", HttpMethod.GET, MyPictureCallback);
            _loggedin = true;
            if (FBTEXT != null)
            {
                FBTEXT._text = "Connected";
                // Moves the label to x 0.2 and keeps its current y and z.
                FBTEXT.transform.localPosition = new Vector3(0.2f, FBTEXT.transform.localPosition.y, FBTEXT.transform.localPosition.z);
                print("---------------------> Logged in");
            }
        }
        else
        {
            FB.Login("public_profile", LoginCallback);
        }
    }

    static void LoginCallback(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }

        Debug.Log("Facebook: Call login: " + FB.UserId);
        Debug.Log("Facebook: Login result: " + result.Text);
        // These are the same two profile requests as the already-logged-in path in SetInit.
        FB.API("/me?fields=id,first_name", HttpMethod.GET, APICallback);
        FB.API("/me/picture?redirect=0&type=large", HttpMethod.GET, MyPictureCallback);

        if (FBTEXT != null)
        {
            FBTEXT._text = "Logged In";
        }
    }

    static void APICallback(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }

        var dict = new JSONObject(result.Text);

        Debug.Log("Facebook: User name " + dict["first_name"]);

        FBNAME = dict["first_name"].str;
    }

    static void MyPictureCallback(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }

        
        print("In picture call back! ");
        print("From JSON " +  result.Text);

        var json = new JSONObject(result.Text);

        string imageURL = string.Empty;
        // If the response holds several entries, the last one's url wins; if it holds none,
        // imageURL stays empty.
        for (int i = 0; i < json.Count; i++)
        {
            JSONObject obj = json[i];
            imageURL = obj["url"].ToString();
        }

        // Removes the double quotes carried by the serialized field value, leaving a bare URL.
        imageURL = imageURL.Replace("\"", string.Empty);

        FBAVATARURL = imageURL;
        
        print("Leaving picture call back!");

    }
}
