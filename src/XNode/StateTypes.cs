namespace XNode
{
    public enum StateTypes { Enter, Update, Exit, Done }

    public enum CheckTypes { OnStart, OnFinish, OnUpdate }

    /// <summary>
    /// Instant cancels the running step and switches at once; Wait runs the exit steps first.
    /// </summary>
    public enum ExitTypes { Instant, Wait }

    public enum BoolTypes { This, Field, Property, Method, Trigger }

    public enum VarTypes { Trigger, Bool }
}
