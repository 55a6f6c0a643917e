/*
 * Lets the user pick a file name to save under and reports it to an IFileDialogListener. Tapping
 * the name field opens a TextValueDialogFragment with this fragment as its value listener. The
 * text comes back through OnFinishValueDialog, which applies the required extension and enables OK
 * only for a usable name. OK passes the current name on and closes, while Cancel only closes.
 */
using System;
using System.IO;

using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;

using AndroidX.Fragment.App;

using Commander.Core.Lng;


using DialogTypes = Melvato.Platform.Droid.Common.Helpers.Dialogs.DialogTypes;
using IFileDialogListener = Melvato.Platform.Droid.Common.Helpers.Dialogs.IFileDialogListener;
using IValueDialogListener = Melvato.Platform.Droid.Common.Helpers.Dialogs.IValueDialogListener;

namespace TELMELIN.UI.Droid.Helpers.Dialogs
{
    public class FilenameDialogFragment : DialogFragment, View.IOnClickListener, IValueDialogListener
    {
        private readonly IFileDialogListener _listener;
        private TextView _textfilename;
        private Button _buttonok;
        private Button _buttoncancel;
        private DialogFragment _dialog;
        private readonly LanguageMng lngmng = LanguageMng.Instance;
        private string _filename;
        /// <summary>
        /// Expected extension, including its leading dot, because it is compared with the result of
        /// Path.GetExtension, which includes the dot. An empty value turns off the extension check.
        /// </summary>
        private readonly string _extension ;

        public FilenameDialogFragment(IFileDialogListener listener, string filename, string extension)
        {
            this._listener = listener;
            this._filename = filename;
            this._extension = extension;
            SetStyle(StyleNormal, Resource.Style.FullscreenThemeLight);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.FilenameDlg, container);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            //nicht notwendige Felder unsichtbar machen
            view.FindViewById<ListView>(Resource.Id.listDirs).Visibility = ViewStates.Gone;
            view.FindViewById<TextView>(Resource.Id.textNoItems).Visibility = ViewStates.Gone;
            view.FindViewById<ToggleButton>(Resource.Id.togSort).Visibility = ViewStates.Gone;

            _textfilename = view.FindViewById<TextView>(Resource.Id.textFileName);
            _buttonok = view.FindViewById<Button>(Resource.Id.btOk);
            _buttoncancel = view.FindViewById<Button>(Resource.Id.btCancel);

            _textfilename.Text = _filename;
            _buttonok.Enabled = !String.IsNullOrEmpty(_filename);

            this.Dialog.SetTitle(lngmng.GetString("DlgTitleSaveFile"));
            _textfilename.Hint = lngmng.GetString("InfoFileName");
            _buttonok.Text = lngmng.GetString("ButtonOk");
            _buttoncancel.Text = lngmng.GetString("ButtonCancel");

            _textfilename.SetOnClickListener(this);
            _buttonok.SetOnClickListener(this);
            _buttoncancel.SetOnClickListener(this);
        }

        //Textbox mit dem Dateinamen öffnen
        public void OnClick(View view)
        {
            // OK and Cancel fall through to Dismiss below. A tap on the name field returns early,
            // so this dialog stays open under the text dialog.
            switch (view.Id)
            {
                case Resource.Id.btOk:
                    if (this._listener != null)
                    {
                        // The name reported is the last value set by OnFinishValueDialog, or the
                        // initial name if the text dialog was never used.
                        _listener.OnFinishFileDialog(DialogTypes.FileName, _filename);
                    }
                    break;
                case Resource.Id.textFileName:
                    TextDialog(view.Id);
                    return;
            }
            Dismiss();
        }

        //Zeichenkette aus Dialog holen
        private void TextDialog(int id)
        {
            string title = "";
            string text = "";
            // These defaults apply to any other control id. Only the name field calls this method,
            // and it limits input to 32 characters.
            int maxchars = 255;
            string unit = "";
            if (id == Resource.Id.textFileName)
            {
                title = this.lngmng.GetString("InfoFileName");
                text = _filename;
                maxchars = 32;
            }
            // Passing this fragment as the listener routes the typed text to OnFinishValueDialog
            // together with the name field's id.
            this._dialog = new TextValueDialogFragment(this, id, title, text, maxchars, unit, false, 0);
            this._dialog.SetStyle(StyleNormal, Resource.Style.FullscreenThemeLight);
            this._dialog.Show(Activity.SupportFragmentManager, this.Resources.GetString(Resource.String.app_name));
        }

        public void OnFinishValueDialog(DialogTypes dialogtype, int id, string value)
        {
            // Only text results are handled; any other dialog type leaves the name unchanged.
            if (dialogtype != DialogTypes.Text) return;

            this._filename = value;
            if (!String.IsNullOrEmpty(this._extension))
            {
                string extension = Path.GetExtension(this._filename);
                // With extension .csv, typing report becomes report.csv. report.CSV is kept as
                // typed, since the comparison ignores case, and report.txt is rejected below.
                if (String.IsNullOrEmpty(extension))
                    this._filename = Path.ChangeExtension(this._filename, this._extension);
                else if (!extension.Equals(this._extension, StringComparison.OrdinalIgnoreCase))
                {
                    // On a mismatch the rejected name is still stored and shown, but OK stays
                    // disabled until a valid name is entered.
                    Toast.MakeText(Context, lngmng.GetString("MsgFileErrorExtension"), ToastLength.Short).Show();
                    _textfilename.Text = this._filename;
                    this._buttonok.Enabled = false;
                    return;
                }
            }
            _textfilename.Text = this._filename;
            // An empty reply stays empty, because Path.ChangeExtension returns an empty path
            // unchanged, and it leaves OK disabled.
            if (!String.IsNullOrEmpty(this._filename))
            {
                this._buttonok.Enabled = true;
            }
            else
            {
                this._buttonok.Enabled = false;
            }
        }
    }
}
