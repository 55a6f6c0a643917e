/*
 * Runs a data import wizard: the user picks a folder, selects CSV files from it, and the chosen
 * files are appended in a background task before a finish step. ConfirmStep checks each step's
 * input and scans the folder, PerformStep starts the import, and ManualCancel stops it. When a
 * file names a station that does not exist and is not ignored, the import inserts a station
 * confirmation step and pauses. The user's answer either saves the station or adds it to the
 * ignore list, which persists until the next Start. The file is left with Error 2, so it stays
 * eligible for the next pass.
 */
using Commander.Core.Base.Helpers.Error;
using Commander.Core.Base;
using Commander.Core.Base.Helpers.File;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Station;
using Commander.Core.Data.Helper.File;
using Commander.Core.Data.Models;
using Commander.Core.Stations.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Sort;
using Melvato.Core.Common.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Commander.Core.Communication.Models
{
  public class AssistantDataObject : AssistantBaseObject
  {
    /// <summary>
    /// Holds the full, unshrunk path; the ImportFolder getter only shrinks it for display.
    /// </summary>
    private string _importfolder;
    private bool _imported;
    /// <summary>
    /// Created anew by each PerformStep on the import step; ManualCancel reads it to tell a first
    /// cancel from a later one.
    /// </summary>
    private CancellationTokenSource _importdatacancellationtokensource;

    /// <summary>
    /// Backing list rebuilt by UpdateImportFiles; the ImportFiles and SelectedImportFiles getters
    /// derive their views from it on every read.
    /// </summary>
    private ObservableCollection<FileObject> _importfiles;

    /// <summary>
    /// List of ignored station ids
    /// </summary>
    private readonly List<string> _ignorestations = new List<string>();

    /// <summary>
    /// Selected import file
    /// </summary>
    private FileObject _selectedimportfile;

    public string ImportFolder
    {
      get => FileHelper.ShrinkPath(_importfolder);
      set
      {
        // Compares the raw stored path with the new value, so setting the same full path raises
        // nothing.
        if (_importfolder != value)
        {
          _importfolder = value;
          RaisePropertyChanged(() => ImportFolder);
          RaisePropertyChanged(() => ImportFolderEnabled);
        }
      }
    }

    public bool ImportFolderEnabled
    {
      get
      {
        // Uses the raw path length, not the shrunk display form: a 49-character path gives true, a
        // 50-character path gives false.
        return _importfolder.Length < 50;
      }
    }

    public ObservableCollection<FileObject> ImportFiles
    {
      get
      {
        // Hands the backing list to GetSortedImportFiles, which either returns that same instance
        // or a new sorted collection; the items are the same FileObject instances either way.
        return GetSortedImportFiles(_importfiles);
      }
    }

    public ObservableCollection<FileObject> SelectedImportFiles
    {
      get
      {
        // Builds a new collection on each read, so callers such as ImportDataTask iterate a
        // snapshot of the files selected at that moment.
        return GetSelectedImportFiles(ImportFiles);
      }
    }

    public FileObject SelectedImportFile
    {
      get => _selectedimportfile;
      set
      {
        _selectedimportfile = value;
        RaisePropertyChanged(() => SelectedImportFile);
      }
    }

    private SortOrder _sortfilename;
    public SortOrder SortFileName
    {
      get => _sortfilename;
      set
      {
        _sortfilename = value;
        // Notifies ImportFiles rather than SortFileName, because the sort only takes effect
        // through the ImportFiles getter.
        RaisePropertyChanged(() => ImportFiles);
      }
    }

    private StationObject _station;

    public StationObject Station
    {
      get => _station;
    }

    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="navigationservice"></param>
    public AssistantDataObject(IMvxNavigationService navigationservice) : base(navigationservice)
    {
    }

    #endregion

    #region Control functions

    /// <summary>
    /// Start function
    /// </summary>
    public override void Start()
    {
      // Reloads the folder from the configuration and empties the ignore list on every start, so
      // stations declined in an earlier run are asked about again.
      _importfolder = Config.DataImportDirectory;
      _ignorestations.Clear();

      base.Start();
    }

    /// <summary>
    /// Dispose function
    /// </summary>
    public override void Dispose()
    {
      base.Dispose();
    }

    public override bool ManualCancel()
    {
      // During the import step, the first cancel only signals the running task and keeps the
      // wizard on the step. A later cancel, once the token is already cancelled or no task was
      // started, moves on with StepNext. Both paths return false.
      if (Step == AssistantSteps.DataImportImport)
      {
        if (_importdatacancellationtokensource != null && !_importdatacancellationtokensource.IsCancellationRequested)
        {
          _importdatacancellationtokensource.Cancel();
          return false;
        }
        StepNext();
        return false;
      }


      return base.ManualCancel();
    }

    /// <summary>
    /// InitializeSteps
    /// </summary>
    public override void InitializeSteps()
    {
      base.InitializeSteps();

      // Clears all steps before rebuilding; for any job other than DataImport the list stays
      // empty.
      Steps.Clear();

      if (Job == AssistantJobs.DataImport)
      {
        AddStep(AssistantSteps.DataImportFolder);
        AddStep(AssistantSteps.DataImportFiles);

        AddStep(AssistantSteps.DataImportImport);

        AddStep(AssistantSteps.FinishCompleted);
      }

      RaisePropertyChanged(() => Steps);
    }

    /// <summary>
    /// Update steps
    /// </summary>
    public override bool FinalizeStep(bool isnext)
    {
      // Only after ImportDataTask has set _imported is the chosen folder stored as the new default
      // and the caption switched to the finished texts.
      if (Step == AssistantSteps.DataImportImport && _imported)
      {
        Config.DataImportDirectory = _importfolder;
        TextCaption = LngMng.GetString("AssistantTitleDataImportFinished");
        TextInfo = LngMng.GetString("AssistantInfoDataImportFinished");
      }

      return base.FinalizeStep(isnext);
    }

    /// <summary>
    /// Confirm step
    /// </summary>
    public override bool ConfirmStep(bool confirm)
    {
      switch (Step)
      {
        case AssistantSteps.DataImportFolder: //data location
          if (confirm)
          {
            //check if folder valid
            if (!string.IsNullOrWhiteSpace(_importfolder) && FileHelper.FolderExists(_importfolder))
            {
              UpdateImportFiles();
              return true;
            }
            else
            {
              //edit not confirmed: Folder location empty or invalid
              TextCaption = LngMng.GetString("AssistantTitleFinishInvalidDataImportFolder");
              TextInfo = LngMng.GetString("AssistantInfoFinishInvalidDataImportFolder");
              // Swaps the plain finish step for one that allows going back, then jumps there so
              // the user can return and correct the input.
              ReplaceStep(AssistantSteps.FinishCompleted, AssistantSteps.FinishWithBack);
              Step = AssistantSteps.FinishWithBack;
              return false;
            }
          }
          break;
        case AssistantSteps.DataImportFiles: //file selection
          if (confirm)
          {
            //check SelectedFiles
            if (SelectedImportFiles.Count > 0)
            {
              return true;
            }
            else
            {
              //edit not confirmed: no files selected
              TextCaption = LngMng.GetString("AssistantTitleFinishNoDataImportFilesSelected");
              TextInfo = LngMng.GetString("AssistantInfoFinishNoDataImportFilesSelected");
              ReplaceStep(AssistantSteps.FinishCompleted, AssistantSteps.FinishWithBack);
              Step = AssistantSteps.FinishWithBack;
              return false;
            }
          }
          break;
        case AssistantSteps.DataImportNewStation: //create new station
          if (confirm)
          {
            // A nonzero result means the station could not be saved; the alert is shown and that
            // code is stored on the current file.
            int errno = StationHelper.SaveStation(_station);
            if (errno != 0)
            {
              Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgStationSavingNotPossible"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
              SelectedImportFile.Error = errno;
            }
          }
          else
          {
            // Declining records the station ID so the next import pass does not ask about it
            // again; the file is marked as having no station.
            _ignorestations.Add(_station.StationID);
            SelectedImportFile.Error = ErrorConstants.ERR_DATA_NOSTATIONFOUND;
          }
          // Steps back from the station step in both cases and returns false, so the base
          // confirmation logic is not run for this step.
          StepBack();
          return false;
      }

      return base.ConfirmStep(confirm);
    }

    /// <summary>
    /// PerformStep
    /// </summary>
    public override void PerformStep()
    {
      if (Step == AssistantSteps.DataImportImport)
      {
        _importdatacancellationtokensource = new CancellationTokenSource();
        // Runs the import off the calling thread and returns without calling the base, so the step
        // does not advance until the task enables Next itself.
        Task.Factory.StartNew(() => ImportDataTask(_importdatacancellationtokensource.Token));
        return;
      }

      base.PerformStep();
    }

    /// <summary>
    /// Perform step back operation
    /// </summary>
    public override void StepBack()
    {
      // Does nothing while stepping back is disabled, for example while ImportDataTask runs.
      if (StepBackEnabled)
      {
        switch (Step)
        {
          default:
            break;
        }

        base.StepBack();
      }
    }

    #endregion

    #region Import functions

    /// <summary>
    /// Import TH data
    /// </summary>
        private async Task ImportDataTask(CancellationToken cancellationtoken)
        {
      //init cancel state
      StepBackEnabled = false;
      StepNextEnabled = false;
      bool cancel = false;
      //new required to avoid dead lock at first file with try new station
      await Task.Delay(1);

      // Cancellation only skips the remaining files. The loop finishes without breaking, so the
      // task still reaches the completion branch and sets _imported.
      foreach (FileObject file in SelectedImportFiles)
      {
        cancel = false;
        if (!cancellationtoken.IsCancellationRequested)
        {
          // Only files whose Error is 2 are processed; a file keeps that value when it was paused
          // for a station question, so it is retried on the next pass.
          if (file.Error == 2)
          {
            SelectedImportFile = file;
            int errno = DataAppend.AppendManual(file.FullName);
            file.Error = errno;
            if(errno == ErrorConstants.ERR_DATA_NOSTATIONFOUND)
            {
              string stationnumber = "";
              uint sommerid = 65535u;
              string label = "";
              // The out values overwrite the initial ones; when found is false they are not used.
              bool found = DataFileHelper.StationInfoFromFile(file.FullName, out stationnumber, out sommerid, out label);
              //only if station info is found
              if (found)
              {
                _station = new StationObject() { StationNumber = stationnumber, MelvatoID = sommerid, Label = label };
                //only if station is not in ignore list -> ask for new station
                if (!_ignorestations.Contains(_station.StationID))
                {
                  //insert step for station confirmation
                  InsertStep(AssistantSteps.DataImportNewStation);
                  await RaisePropertyChanged(() => Steps);
                  //update state file import file with
                  file.Error = 2;
                  //set cancel to finish thread
                  cancel = true;
                }
                else
                {
                  file.Error = ErrorConstants.ERR_DATA_NOSTATIONFOUND;
                }
              }
              else
              {
                // No station information could be read from the file, so it gets its own code
                // instead of the append result.
                file.Error = -96;
              }
            }
            else
            {
              file.Error = errno;
            }
            await SelectedImportFile.RaisePropertyChanged(() => SelectedImportFile.Error );
          }
          //if setting may require
          if (cancel)
          {
            // Stops at the first file that needs a station decision; later files wait for the next
            // pass.
            break;
          }
        }

      }

      if (cancel)
      {
        // Re-enables Next and advances so the wizard can leave the import step and show the
        // inserted station step.
        StepNextEnabled = true;
        StepNext();
      }
      else
      {
        //remove unneeded dialog steps
        if (Steps.ContainsValue(AssistantSteps.DataImportNewStation))
        {
          // Drops the station question step once no file needs it, so it is not shown again at the
          // end.
          RemoveStep(AssistantSteps.DataImportNewStation);
          await RaisePropertyChanged(() => Steps);
        }

        SelectedImportFile = null;
        StepBackEnabled = false;
        StepNextEnabled = true;
        // Marks the run as done; FinalizeStep uses this to store the folder and show the finished
        // texts.
        _imported = true;
      }
    }

    #endregion

    #region File folder and file selection

    public MvxCommand SelectImportFolderCommand
    {
      get
      {
        // Creates a new command object on every read of the property.
        return new MvxCommand(() => SelectImportFolder());
      }
    }

    private void SelectImportFolder()
    {
      var fd = Mvx.IoCProvider.Resolve<IFileDialogs>();
      fd.Clear();
      fd.Description(LngMng.GetString("DlgDescriptionOpenImportFolder"));
      fd.AddFilter(LngMng.GetString("DlgFileFilterMelvatoXF") + " (*.csv)", "*.csv");
      fd.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");
      string sfolder;
      //folder needs to exist to open the dialog properly
      if (FileHelper.FolderExists(_importfolder))
      {
        sfolder = fd.OpenFolder(_importfolder);
      }
      else
      {
        sfolder = fd.OpenFolder(Config.DataDirectory);
      }
      // An empty result means the dialog was dismissed; the current folder is kept.
      if (!string.IsNullOrEmpty(sfolder))
      {
        ImportFolder = sfolder;
      }
    }

    public MvxCommand SelectAllImportFilesCommand
    {
      get
      {
        return new MvxCommand(() => SelectAllImportFiles());
      }
    }

    private void SelectAllImportFiles()
    {
      foreach (var file in ImportFiles)
      {
        // Sets the flag on the shared FileObject instances, so the change is visible through the
        // backing list even if ImportFiles returned a sorted copy.
        file.IsSelected = true;
      }
      //update lists
      RaisePropertyChanged(() => ImportFiles);
    }

    #endregion

    #region files

    private void UpdateImportFiles()
    {

      // Replaces the list before checking the folder, so a missing folder leaves an empty list
      // instead of the files of a previous scan.
      _importfiles = new ObservableCollection<FileObject>();
      if (!FileHelper.FolderExists(_importfolder))
      {
        return;
      }

      foreach (string s in FileHelper.GetFilesIn(_importfolder))
      {
        // Matches the extension case-insensitively: "DATA.CSV" is added, "data.txt" is not.
        if (String.Compare(Path.GetExtension(s), ".csv", StringComparison.OrdinalIgnoreCase) == 0)
        {
          _importfiles.Add(new FileObject(s));
        }
      }
      RaisePropertyChanged(() => ImportFiles);
    }

    private ObservableCollection<FileObject> GetSelectedImportFiles(ObservableCollection<FileObject> files)
    {
      var collection = new ObservableCollection<FileObject>();
      foreach (FileObject p in files.Where(p => FilterSelected(p)).ToList())
      {
        collection.Add(p);
      }
      return collection;
    }

    private bool FilterSelected(FileObject file)
    {
      // Null entries count as not selected rather than causing an error.
      if (file == null)
      {
        return false;
      }

      return file.IsSelected;
    }

    private ObservableCollection<FileObject> GetSortedImportFiles(ObservableCollection<FileObject> stations)
    {
      switch (SortFileName)
      {
        case SortOrder.Ascending:
          return new ObservableCollection<FileObject>(stations.OrderBy(x => x.FileName));
        case SortOrder.Descending:
          return new ObservableCollection<FileObject>(stations.OrderByDescending(x => x.FileName));
      }

      // Any other sort value returns the given instance itself, unsorted and uncopied.
      return stations;
    }

    #endregion
  }
}
