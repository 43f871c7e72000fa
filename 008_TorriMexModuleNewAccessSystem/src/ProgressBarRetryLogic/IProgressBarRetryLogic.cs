/*
 * Interface for building the retry and cancel callbacks of TextBlockProgressBarModel from a given
 * action.
 */
using TorriMex.Module.NewAccessSystem.CustomUserControl.Model;
using System;
namespace TorriMex.Module.NewAccessSystem.ProgressBarRetryLogic
{
    public interface IProgressBarRetryLogic
    {
        Action<TextBlockProgressBarModel> doRetryCommAction(Action action);
        Action doCancelCommAction(Action action);
    }
}
