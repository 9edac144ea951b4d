//角色状态的别名集合
public static class Drasalia
{
    /// <summary>
    /// The nested name hides the global ObjectState, so each field reaches the real type through
    /// global::.
    /// </summary>
    public static class ObjectState
    {
        public static readonly global::ObjectState Run = global::ObjectState.Run;
        public static readonly global::ObjectState Jump = global::ObjectState.Jump;
    }
}
