using Commander.Core.Connections.Models;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Models;
using MvvmCross.Navigation;
using Commander.Core.Connection.ViewModels;


namespace Commander.Core.Schema.ViewModels
{
    /// <summary>
    /// Klasse für TerminalView.
    /// 
    /// Das Terminal zeigt den Datenverlehr der seriellen Schnittstelle. Damit
    /// ist standardmäßig alles sichtbar was hereingeht, leider auch der hereinkommende
    /// Query-Antwort Verkehr. Damit ist das "Terminal" nicht mehr autoritativ.
    /// </summary>
    public class SchemaTerminalViewModel : SchemaViewModelBase
    {
        public TerminalViewModelBase Terminal
        {
            get
            {
                // All terminal views share one terminal instance and so show the same traffic.
                return TerminalViewModelBase.Instance;
            }
        }

        public SchemaTerminalViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
    }
}
