/*
 * Declares interfaces to report whether a component is a singleton and which base type it
 * registers under.
 */
using System;
using UnityEngine;

namespace TordeRel
{
    internal interface ISingletonMonoBehaviour
    {
        /// <summary>
        /// 是否单例
        /// </summary>
        bool isSingletonObject { get; }
    }

    public interface IRegisteredComponent
    {
        Type GetRegisteredComponentBaseClassType();
    }
}
