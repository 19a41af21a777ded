/*
 * An empty MonoBehaviour that declares no members of its own.
 */
using UnityEngine;

namespace Brisanor.Extensions.Initializer
{
    public class InitializerHelper : MonoBehaviour
    {
    }
}
