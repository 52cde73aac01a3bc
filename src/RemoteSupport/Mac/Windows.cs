/*
 * Declares partial view controllers for the log-in, register and forgot-password screens, where
 * the register and forgot-password controllers each add a DelayAsync that finishes after a fixed
 * one-second wait.
 */
using System;
using AppKit;
using Foundation;

namespace RemoteSupport.Mac
{
    #region Log In Controller
    /// <summary>Log In Controller Class</summary>
    public partial class LogInViewController : NSViewController
    {
    }
    #endregion 

    #region Register Controller
    /// <summary>Register Controller Class</summary>
    public partial class RegisterViewController : NSViewController
    {
        /// <summary>
        /// Callers that await this resume after one second, and the wait blocks no thread.
        /// </summary>
        public async System.Threading.Tasks.Task DelayAsync(int theCount)
        {
            await System.Threading.Tasks.Task.Delay(1000);
        }
    }
    #endregion

    #region Forgot Password Controller

    /// <summary>Forgot Password Controller Class</summary>
    public partial class ForgotPasswordViewController : NSViewController
    {
        public async System.Threading.Tasks.Task DelayAsync(int theCount)
        {
            await System.Threading.Tasks.Task.Delay(1000);
        }
    }
    #endregion
}
