/*
 * Keeps a static cache of sprites keyed by picture ID, shared by all instances, plus a static
 * active ID. SetNextPictureID or SetSimulationPictureID selects the ID, and Register then wraps a
 * texture in a sprite under that ID. GetPicture reads the cache by ID, and SaveActivePhoto writes
 * the active picture's texture as a JPEG into the active project's folder.
 */
using System.Collections.Generic;
using UnityEngine;

public class PictureManager : MonoBehaviour
{
    public static Dictionary<string, Sprite> loadedPictures = new Dictionary<string, Sprite>();
    static string activeID;

    //for full screen gallery
    public void ProxyRegister(Texture2D tex)
    {
        Register(tex);
    }

    public static void ClearLoadedPictures()
    {
        Debug.Log("ClearLoadedPictures");

        Sprite sp;
        Texture2D tex;
        // Destroys each sprite and its texture before emptying the dictionary, so sprites obtained
        // earlier from GetPicture must not be used afterwards.
        foreach(KeyValuePair<string, Sprite> pair in loadedPictures)
        {
            sp = pair.Value;
            tex = sp.texture;
            Destroy(sp);
            Destroy(tex);
        }

        loadedPictures.Clear();
    }

    public static Sprite GetPicture(string id)
    {
        Sprite spr = null;
        Debug.Log(id + " > " + loadedPictures.ContainsKey(id) + " > " + loadedPictures.Count);
        foreach (KeyValuePair<string, Sprite> pair in loadedPictures)
        {
            Debug.Log(pair.Key + " > " + pair.Value);
        }
        if (loadedPictures.TryGetValue(id, out spr))
        {
            return spr;
        }
        return null;
    }

    public static void SetNextPictureID(string nextID)
    {
        activeID = nextID;
    }

    public static string GetActivePictureID()
    {
        return activeID;
    }

    public void SetSimulationPictureID(string id)
    {
        activeID = id;
    }

    public static void Register(Texture2D tex)
    {
        Debug.Log("Registering " + tex + " with id: " + activeID);
        Sprite pic;
        int scale = 0;
        // With scale 0 the divisor is 1, so the sprite covers the whole texture, for example 1024
        // by 768, with a centred pivot.
        pic = Sprite.Create(tex, new Rect(0.0f, 0.0f, Mathf.RoundToInt(tex.width / Mathf.Pow(2, scale)), Mathf.RoundToInt((tex.height / Mathf.Pow(2, scale)))), new Vector2(0.5f, 0.5f));
        pic.name = activeID;

        // Replacing an ID destroys the old sprite and its texture, so the previous picture is not
        // left alive.
        if (loadedPictures.ContainsKey(activeID))
        {
            if (loadedPictures[activeID] != null)
            {
                Destroy(loadedPictures[activeID].texture);
            }
            Destroy(loadedPictures[activeID]);
            loadedPictures[activeID] = pic;
            Debug.Log("Replaced " + activeID + " in loadedPictures: " + loadedPictures.Count);
        }
        else
        {
            loadedPictures.Add(activeID, pic);
            Debug.Log("Added " + activeID + " to loadedPictures: " + loadedPictures.Count);
        }
    }

    //Gets called at camera snapshot
    public void SaveActivePhoto()
    {
        Texture2D tex = null;

        if (loadedPictures.ContainsKey(activeID))
        {
            Debug.Log("Saving active photo: " + activeID);
            tex = loadedPictures[activeID].texture;
        }
        else
        {
            Debug.LogError("Photo not found for " + activeID);
        }

        // The folder is created if needed and an existing file with the same name is overwritten;
        // failures are only logged.
        try
        {
            if (tex != null)
            {
                System.IO.Directory.CreateDirectory(ProjectManager.projectsPath + ProjectManager.activeProject.projectID);
                System.IO.File.WriteAllBytes(ProjectManager.projectsPath + ProjectManager.activeProject.projectID + "/" + activeID + ".jpg", tex.EncodeToJPG());
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("Unable to save photo " + activeID + ": " + e.Message);
        }
    }
}
