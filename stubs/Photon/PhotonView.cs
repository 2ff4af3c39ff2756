// Stand-in for Photon PUN classic 1.x PhotonView and Photon.MonoBehaviour (offline room, RPCs run locally at once).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView
        {
            get
            {
                PhotonView view = GetComponent<PhotonView>();
                // A missing PhotonView is added here on first access, where PUN returns null.
                return view != null ? view : gameObject.AddComponent<PhotonView>();
            }
        }
    }
}

public class PhotonView : Photon.MonoBehaviour
{
    static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();

    [SerializeField] int viewIdField;
    public PhotonPlayer owner = PhotonNetwork.player;
    public byte group;
    public object[] instantiationData;

    public int viewID
    {
        get { return viewIdField; }
        set
        {
            PhotonView registered;
            if (viewIdField != 0 && views.TryGetValue(viewIdField, out registered) && registered == this) views.Remove(viewIdField);
            viewIdField = value;
            if (value != 0) views[value] = this;
        }
    }

    public bool isMine { get { return owner == null ? PhotonNetwork.isMasterClient : owner.IsLocal; } }

    protected virtual void Awake()
    {
        PhotonView registered;
        if (viewIdField == 0 || (views.TryGetValue(viewIdField, out registered) && registered != null && registered != this))
            viewIdField = 0;
        viewID = viewIdField != 0 ? viewIdField : PhotonNetwork.AllocateViewID();
    }

    protected virtual void OnDestroy()
    {
        PhotonView registered;
        if (views.TryGetValue(viewIdField, out registered) && registered == this) views.Remove(viewIdField);
    }

    public static PhotonView Find(int viewID)
    {
        PhotonView view;
        return views.TryGetValue(viewID, out view) && view != null ? view : null;
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered) ExecuteRpc(methodName, parameters);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        if (targetPlayer != null && targetPlayer.IsLocal) ExecuteRpc(methodName, parameters);
    }

    void ExecuteRpc(string methodName, object[] parameters)
    {
        if (parameters == null) parameters = new object[0];
        int found = 0;
        foreach (UnityEngine.MonoBehaviour component in GetComponents<UnityEngine.MonoBehaviour>())
        {
            if (component == null) continue;
            for (Type type = component.GetType(); type != null && type != typeof(UnityEngine.MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = FindRpc(type, methodName, parameters);
                if (method == null) continue;
                found++;
                try { method.Invoke(component, parameters); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                break;
            }
        }
        if (found == 0)
            Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC](C#) or @PunRPC(JS) property! Args: " + parameters.Length);
    }

    static MethodInfo FindRpc(Type type, string methodName, object[] parameters)
    {
        foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            if (method.Name != methodName || !method.IsDefined(typeof(PunRPC), true)) continue;
            ParameterInfo[] ps = method.GetParameters();
            if (ps.Length != parameters.Length) continue;
            bool fits = true;
            for (int i = 0; i < ps.Length && fits; i++)
                fits = parameters[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(parameters[i]);
            if (fits) return method;
        }
        return null;
    }
}
