using UnityEngine;

namespace Brisanor.Extensions.DATA
{
    /// <summary>
    /// Base of the components an initializer holds in fields.
    /// </summary>
    public abstract class BaseFieldComponent : MonoBehaviour
    {
    }
}
