// Stand-in for PUN 1.x's PhotonView, PhotonMessageInfo and Photon.MonoBehaviour: RPCs to others go to the host's outbox.
using System.Reflection;
using UnityEngine;

public class PhotonMessageInfo { }

public class PhotonView : MonoBehaviour
{
    public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonNetwork.Outbox.Add(new PhotonRpc(methodName, target, parameters));
        if (target == PhotonTargets.All) Receive(methodName, parameters);
    }

    internal void Receive(string methodName, object[] args)
    {
        foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
            foreach (MethodInfo m in b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Any method with this name on the object's components runs here, whereas PUN runs
                // only methods marked with the RPC attribute.
                if (m.Name != methodName) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == args.Length) m.Invoke(b, args);
                else if (ps.Length == args.Length + 1 && ps[^1].ParameterType == typeof(PhotonMessageInfo)) m.Invoke(b, [.. args, new PhotonMessageInfo()]);
            }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour { }
}
