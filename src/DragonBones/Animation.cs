namespace DragonBones {
    /**
         * @inheritDoc
         */
    public delegate void ListenerDelegate<T>(string type, T eventObject);
}
