// Stands in for the Cinemachine package (2.x names): a virtual camera whose Body stage is a Transposer with a follow offset.
using System;
using UnityEngine;

namespace Cinemachine
{
    /// <summary>Base of a virtual camera's pipeline stages.</summary>
    [Serializable]
    public abstract class CinemachineComponentBase { }

    /// <summary>Body stage: keeps the camera at m_FollowOffset from its target.</summary>
    [Serializable]
    public class CinemachineTransposer : CinemachineComponentBase
    {
        public Vector3 m_FollowOffset = new Vector3(0f, 0f, -10f);
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        [SerializeField] CinemachineTransposer m_Body = new CinemachineTransposer();

        /// <summary>The pipeline stage of type T, or null.</summary>
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => m_Body as T;
    }
}
