using UnityEngine;

namespace Brisanor.Extensions.DATA
{
    /// <summary>
    /// Base of the data assets an initializer holds in datas.
    /// </summary>
    public abstract class BaseDATAScriptableObject : ScriptableObject
    {
    }
}
