using System;

namespace CallbackManagement
{
    /// <summary>
    /// Marks a method that OnCallback reaches: periodic ones take the job's time each frame, the
    /// others run once at a job's end.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CBMethodAttribute : Attribute
    {
        public readonly bool Periodic;

        public CBMethodAttribute(bool periodic = true)
        {
            this.Periodic = periodic;
        }
    }
}
