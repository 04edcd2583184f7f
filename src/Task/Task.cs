using System;

namespace System.Threading
{
    internal class Task
    {
        /// <summary>
        /// Initializes a new instance of the Task class.
        /// </summary>
        /// <param name="p">The function that produces the authentication result.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task(Func<Microsoft.Identity.Client.AuthenticationResult> p)
        {
            this.p = p;
        }

        private Func<Microsoft.Identity.Client.AuthenticationResult> p;
    }
}
