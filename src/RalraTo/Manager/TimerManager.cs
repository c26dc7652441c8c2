using UnityEngine;

namespace RalraTo.Manager
{
    /// <summary>
    /// Registered at boot under ManagerName.Timer; nothing in the game calls it yet.
    /// </summary>
    public class TimerManager : MonoBehaviour
    {
    }
}
