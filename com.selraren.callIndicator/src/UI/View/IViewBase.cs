/*
 * Base view interfaces: every view is disposable, IView<T> holds its presenter, and modal views
 * return a MessageBoxAnswer from ShowView.
 */
using System;
using com.selraren.callIndicator.UI.Presenter;

namespace com.selraren.callIndicator.UI.View
{
    public interface IViewBase : IDisposable
    {
    }

    public interface IView<T> : IViewBase where T : IPresenter
    {
        T Presenter { get; set; }
    }

    public interface IModalView : IViewBase
    {
        MessageBoxAnswer ShowView();
    }
}
