#pragma warning disable 1591

namespace TELMELIN.UI.Droid {
    
    
    /// <summary>
    ///  Auto-generated class for binding the app's resources.
    /// </summary>
    public partial class Resource {
        public partial class Attribute {
            
            static Attribute() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Attribute() {
            }
        }
        
        public partial class Boolean {
            
            // aapt resource value: 0x7F050000
            public const int abc_action_bar_embed_tabs = 2130968576;
            
            // aapt resource value: 0x7F050001
            public const int abc_config_actionMenuItemAllCaps = 2130968577;
            
            // aapt resource value: 0x7F050002
            public const int config_materialPreferenceIconSpaceReserved = 2130968578;
            
            // aapt resource value: 0x7F050003
            public const int mtrl_btn_textappearance_all_caps = 2130968579;
            
            static Boolean() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Boolean() {
            }
        }
    }
}
#pragma warning restore 1591
