using AppKit;
using Foundation;

namespace RemoteSupport
{
    [Register("ViewerStackView")]
    public class ViewerStackView : NSStackView
    {
        bool _enableSingleAltUp = false;
        bool _enableSingleCapsLockUp = false;
        bool _sendAlt = false;
        bool _sendCapsLock = false;

        /// <summary>
        /// 이 함수가 true를 반환하면 KeyDown, KeyUp 이벤트로 명령이 전달된다.
        /// </summary>
        public override bool AcceptsFirstResponder()
        {
            return true;
        }
    }
}
