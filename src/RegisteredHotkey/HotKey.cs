/*
 * Registers system-wide hotkeys through user32 from strings such as "Ctrl+Shift+A". Each
 * RegistFromStr call takes a new id from the keyid counter, turns the name parts into modifier
 * flags and a Keys value, and records the callback for that id in keymap. The owning window must
 * pass its messages to ProcessHotKey, which reads the id from a WM_HOTKEY message and runs the
 * matching callback. A failed registration sets isRegHotkey to false and shows a message box.
 * UnRegist unregisters every id that holds a given callback.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace RegisteredHotkey
{     
   //调用user32函数注册quickstart热键
     internal static class HotKey 
     { 
         [DllImport("user32.dll", SetLastError = true)] 
         public static extern bool RegisterHotKey( 
             IntPtr hWnd, //要定义热键的窗口的句柄 
             int id, //定义热键ID（不能与其它ID重复）           
             int fsModifiers, //标识热键是否在按Alt、Ctrl、Shift、Windows等键时才会生效
             Keys vk //定义热键的内容 
         );

         [DllImport("user32.dll", SetLastError = true)] 
         public static extern bool UnregisterHotKey( 
             IntPtr hWnd, //要取消热键的窗口的句柄 
             int id //要取消热键的ID 
         ); 

         /// <summary>
         /// Windows posts this message to hWnd when a registered hotkey is pressed, with the hotkey
         /// id in wParam.
         /// </summary>
         private const int WM_HOTKEY = 0x0312;

         /// <summary>
         /// Reflects the latest registration attempt: true after success, false after failure, and
         /// unchanged when the string has no parts.
         /// </summary>
         public static bool isRegHotkey = true;

         /// <summary>
         /// 根据快捷键字符串设置快捷键
         /// </summary>
         /// <param name="hWnd"></param>
         /// <param name="hotkey"></param>
         /// <param name="callBack"></param>
         public static void RegistFromStr( IntPtr hWnd, string hotkey,  HotKeyCallBackHanlder callBack)                                   
         {
             //生成唯一热键ID
             int id = keyid++;
             // Empty parts are dropped, so "Ctrl++A" splits into ["Ctrl","A"], the same as
             // "Ctrl+A".
             string[] keysplits = hotkey.Split(new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries);
             if (keysplits.Length > 0)
             {
                 // KeysConverter parses names such as "A" or "F5"; an unrecognized name makes
                 // ConvertFromString throw, and this method does not catch it.
                 KeysConverter k = new KeysConverter();
                 Keys key=Keys.None ;
                 int  modifier=0;
                 //注意顺序不能颠倒
                 /*
                  fsModifiers 的值可为 MOD_ALT、 MOD_CONTROL、MOD_SHIFT 和 MOD_WIN 或它们的组合.
                  MOD_ALT       0x0001
                  MOD_CONTROL   0x0002
                  MOD_SHIFT     0x0004
                  MOD_WIN       0x0008
                */
                 
                 if (keysplits.Length == 2) //CTRL、或者ALT 或者 SHIFT+KeyA
                 {
                     // Example "Alt+F4": modifier is 0x0001 and key is Keys.F4. An unknown
                     // modifier name gives 0, so "Foo+A" registers a plain A.
                     modifier=getkeycode(keysplits[0]);
                     key = (Keys)k.ConvertFromString(keysplits[1]);
                 }
                 else if (keysplits.Length == 3)//CTRL+SHIFT+KeyA  ALT+SHIFT+KeyA CTRL+ALT+KeyA
                 {
                     // Example "Ctrl+Shift+A": 0x0002 and 0x0004 combine to 0x0006.
                     int fsModifiers0 = getkeycode(keysplits[0]);
                     int fsModifiers1 = getkeycode(keysplits[1]);
                     // The flags are OR-ed, so two names of the same key ("Ctrl+Control+K") give
                     // that key's flag once.
                     modifier = fsModifiers0 | fsModifiers1;
                     key = (Keys)k.ConvertFromString(keysplits[2]);
                 }
                 else
                 {
                     // A single key, or three modifiers and a key: every part before the last
                     // is a modifier.
                     for (int i = 0; i < keysplits.Length - 1; i++) modifier |= getkeycode(keysplits[i]);
                     // With one part the loop runs zero times and modifier stays 0;
                     // "Ctrl+Alt+Shift+K" gives 0x0002 | 0x0001 | 0x0004 = 0x0007.
                     key = (Keys)k.ConvertFromString(keysplits[keysplits.Length - 1]);
                 }
                 // The id is new from keyid, and the result of unregistering it is not checked, so
                 // registration goes ahead either way.
                 removekey(hWnd, id);
                 bool regsuccess = RegisterHotKey(
                     hWnd,// 要定义热键的窗口的句柄
                     id,  ////定义热键ID，不能与其它ID重复
                     modifier,  //标识快捷键是否在按Alt、Ctrl、Shift、Windows等键时才会生效            
                     key  //定义热键的内容                  
                     );
                 if (!regsuccess)
                 {
                     // BoDeactivate is false only while the modal box is open, then set back to
                     // true.
                     MyQuickStart.Frm.FrmMain.BoDeactivate = false ;
                     isRegHotkey = false;
                     MessageBox.Show("[" + hotkey + "]快捷键注册失败，可能已被其他程序占用，请更换或重试！");
                     MyQuickStart.Frm.FrmMain.BoDeactivate = true;
                     // Returning here skips the keymap entry, so a hotkey that failed to register
                     // gets no callback.
                     return;
                 }
                 else
                 {
                     isRegHotkey = true;
                 }
             }
             else
             {
                 // Reached when the string is empty or holds only '+' characters.
                 MyQuickStart.Frm.FrmMain.BoDeactivate = false ;
                 MessageBox.Show("没有设定快捷键或快捷键设定不正确！");
                 MyQuickStart.Frm.FrmMain.BoDeactivate = true;

             }
             // Also reached when there were no parts, so the callback is stored under an id that
             // was never registered.
             keymap[id] = callBack;
         }
       
         //函数移除快捷键
         private static bool removekey(IntPtr Handle, int id)                                              
         {                   
             bool returnValue = UnregisterHotKey(Handle, id); 
             return returnValue; 
         } 

         //取得ALT、CTRL、WIN等组合键的标识值
         public static int getkeycode(string key)
         {
             // Names map to MOD flags: Alt or Menu give 1, Ctrl, Control or ControlKey give 2,
             // Shift or ShiftKey give 4, Windows or WindowsKey give 8, and any other name gives 0.
             int modifier = 0 ; //查找并设置组合键
             if (string.Equals(key, "Alt", StringComparison.OrdinalIgnoreCase ))//这个方法不区分大小写比较字符串  
             {
                 modifier = 0x0001;
             }
             else if(string.Equals(key, "Menu", StringComparison.OrdinalIgnoreCase))
             {
                 modifier = 0x0001;
             }
             else if (string.Equals(key, "Ctrl", StringComparison.OrdinalIgnoreCase))
             {
                 modifier = 0x0002;
             }
             else if (string.Equals(key, "Control", StringComparison.OrdinalIgnoreCase))
             {
                 modifier = 0x0002;
             }
             else if (string.Equals(key, "ControlKey", StringComparison.OrdinalIgnoreCase))
             {
                 modifier = 0x0002;
             }
             else if (string.Equals(key, "Shift", StringComparison.OrdinalIgnoreCase))
             {
                 modifier = 0x0004;
             }
             else if (string.Equals(key, "ShiftKey", StringComparison.OrdinalIgnoreCase))
             {
                 modifier = 0x0004;
             }
             else if (string.Equals(key, "WindowsKey", StringComparison.OrdinalIgnoreCase))
             {
                 modifier = 0x0008;
             }
             else if (string.Equals(key, "Windows", StringComparison.OrdinalIgnoreCase))
             {
                 modifier = 0x0008;
             }
             else
             {
                 modifier = 0;
             }     
             return modifier;


         }

         /// <summary>
         /// 取消快捷键
         /// </summary>
         /// <param name="hWnd"></param>
         /// <param name="callBack"></param>
         public static void UnRegist(IntPtr hWnd, HotKeyCallBackHanlder callBack)
         {
             // Every id with an equal delegate, meaning the same method and target, is
             // unregistered, so one callback can release several hotkeys; the entries stay in
             // keymap.
             foreach (KeyValuePair<int, HotKeyCallBackHanlder> var in keymap)
             {
                 if (var.Value == callBack)
                 {
                     UnregisterHotKey(hWnd, var.Key);
                 }
             }
         }
        
         /// <summary>
         /// 快捷键处理
         /// </summary>
         /// <param name="m"></param>
         public static void ProcessHotKey(System.Windows.Forms.Message m)
         {
             // All other messages are ignored, so the window can forward every message it
             // receives.
             if (m.Msg == WM_HOTKEY)
             {
                 int id = m.WParam.ToInt32();
                 HotKeyCallBackHanlder hanlder;
                 // Ids with no stored callback are ignored.
                 if (keymap.TryGetValue(id, out hanlder))
                 {
                     hanlder();
                 }
             }
         }

         /// <summary>
         /// Starts at 10 and rises on every RegistFromStr call, including failed ones, so an id is
         /// never reused within a run.
         /// </summary>
         private static int keyid = 10 ;

         private static Dictionary<int, HotKeyCallBackHanlder> keymap
             = new Dictionary<int, HotKeyCallBackHanlder>();
         //快捷键委托回调函数声明
         public delegate void HotKeyCallBackHanlder();

         /// <summary>
         /// Has the same bit values that getkeycode returns, so a combined int such as 0x6 casts to
         /// Ctrl | Shift.
         /// </summary>
         [Flags()]
         public enum HotkeyModifiers
         {
             None = 0x0,
             Alt = 0x1,
             Ctrl = 0x2,
             Shift = 0x4,
             WindowsKey = 0x8
         }
     }   
}
