#pragma warning disable 1591

namespace TELMELIN.UI.Droid {
    
    
    public partial class Resource {

        public partial class Color {
            
            // aapt resource value: 0x7f060000
            public const int message_background_selected = 2131099648;
            
            // aapt resource value: 0x7f060001
            public const int mono_gray = 2131099649;
            
            // aapt resource value: 0x7f060002
            public const int mvx_schema_changed = 2131099650;
            
            // aapt resource value: 0x7f060003
            public const int orange = 2131099651;
            
            // aapt resource value: 0x7f060004
            public const int text_disabled = 2131099652;
            
            static Color() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Color() {
            }
        }
    }
}
#pragma warning restore 1591
