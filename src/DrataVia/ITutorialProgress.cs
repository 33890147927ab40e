/*
 * Tracks tutorial progress: the current step, which steps are passed, and updates from a string,
 * signaled by ProgressChanged.
 */
using System;

namespace DrataVia {
    public interface ITutorialProgress {
        event EventHandler ProgressChanged;
        TutorialEnums CurrentStep { get; set; }
		void UpdateProgress(string data);
		void SetStepPassed(TutorialEnums step);
		bool IsStepPasssed(TutorialEnums step);
    }
}
