/*
 * Starts the WinForms application: it opens the per-user, per-domain isolated store, or uses null
 * if that fails, and hands it to crashDump.AddHandler, then builds the presenter factory over a
 * WinForms view factory and runs the main presenter's form.
 */
namespace com.selraren.callIndicator {

using System;
using System.IO.IsolatedStorage;
using System.Windows.Forms;
using com.selraren.callIndicator.UI.Presenter;
using com.selraren.callIndicator.UI.View.WinForms;

public class Program {
    [STAThread]
    static void Main(string[] args)
    {
        IsolatedStorageFile isolatedStorage;
        try {
            isolatedStorage = IsolatedStorageFile.GetUserStoreForDomain();
        } catch {
            isolatedStorage = null;
        }
        crashDump.AddHandler(isolatedStorage, null);

        Application.EnableVisualStyles();
        // SetCompatibleTextRenderingDefault must be called before any window is created, or
        // WinForms throws.
        Application.SetCompatibleTextRenderingDefault(false);

        // Localization is initialised before the views are built, because their constructors
        // create the localization updaters.
        L.ReInit("Defaults4");

        IPresenterFactory presenterFactory = new PresenterFactory(new ViewFactory());
        IMainPresenter mainPresenter = presenterFactory.CreateMainPresenter();
        // Application.Run returns when this form closes, which ends Main.
        Application.Run(((IViewBaseWinForms)mainPresenter.ViewBase).WinForm);
    }
}
}
