// Stand-in for Photon PUN classic 1.x: an offline room with one local player who is the master client.
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

[System.AttributeUsage(System.AttributeTargets.Method)]
public class PunRPC : System.Attribute
{
}

public class PhotonPlayer
{
    public readonly int ID;
    public string UserId;
    public string NickName;
    public readonly bool IsLocal;

    public PhotonPlayer(bool isLocal, int actorID, string name)
    {
        IsLocal = isLocal;
        ID = actorID;
        NickName = name;
    }

    public override string ToString()
    {
        return "#" + ID.ToString("00") + " '" + NickName + "'";
    }
}

public static class PhotonNetwork
{
    public static readonly PhotonPlayer player = new PhotonPlayer(true, 1, "Player 1") { UserId = "offline-1" };
    public static PhotonPlayer masterClient { get { return player; } }
    public static bool isMasterClient { get { return true; } }
    public static PhotonPlayer[] playerList { get { return new PhotonPlayer[] { player }; } }

    static int lastViewNumber;

    public static int AllocateViewID()
    {
        int id;
        do id = player.ID * 1000 + ++lastViewNumber;
        while (PhotonView.Find(id) != null);
        return id;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        return Instantiate(prefabName, position, rotation, group, null);
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
            return null;
        }
        GameObject go = Object.Instantiate(prefab);
        go.transform.position = position;
        go.transform.rotation = rotation;
        PhotonView[] views = go.GetComponentsInChildren<PhotonView>(true);
        // A prefab with no PhotonView gets one added here, where PUN logs an error and returns
        // null.
        if (views.Length == 0) views = new PhotonView[] { go.AddComponent<PhotonView>() };
        foreach (PhotonView view in views)
        {
            view.viewID = AllocateViewID();
            view.owner = player;
            view.group = group;
            view.instantiationData = data;
        }
        return go;
    }

    public static void Destroy(GameObject targetGo)
    {
        // Any object is destroyed here, where PUN logs an error and leaves the object in place
        // when it has no PhotonView.
        if (targetGo != null) Object.Destroy(targetGo);
    }
}
