namespace CallbackManagement
{
    public interface ICallbackReceiver
    {
        void OnCallback(int methodID, float time);

        /// <summary>
        /// Cancels the receiver's tokens; the manager calls it when the receiver is destroyed.
        /// </summary>
        void FreeTokens();
    }
}
