// Plain stand-in for ModestTree's Assert (from Zenject), which no registry here serves.
using System;

namespace ModestTree
{
    public static class Assert
    {
        public static void That(bool condition, string message, params object[] args)
        {
            if (!condition)
                throw new Exception(string.Format(message, args));
        }

        public static Exception CreateException() => new Exception("Assert hit!");
    }
}
