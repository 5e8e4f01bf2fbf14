namespace CallbackManagement
{
    /// <summary>
    /// A handle on a callback job; the default one is safe to use and is never running.
    /// </summary>
    public struct JobCancellationToken
    {
        internal CallbackManager.Job Job;

        public bool IsRunning
        {
            get { return this.Job != null && this.Job.Running; }
        }

        public void Cancel()
        {
            if (this.Job != null)
                this.Job.Running = false;
        }

        /// <summary>
        /// Turns the running job round from where it is: its time runs back the other way for as
        /// long as it has run.
        /// </summary>
        public void Reverse()
        {
            if (this.Job == null)
                return;
            this.Job.Inverse = !this.Job.Inverse;
            this.Job.Elapsed = this.Job.Duration - this.Job.Elapsed;
        }

        public void SetMethodIDs(int methodID, int endMethodID)
        {
            if (this.Job == null)
                return;
            this.Job.MethodID = methodID;
            this.Job.EndMethodID = endMethodID;
        }
    }
}
