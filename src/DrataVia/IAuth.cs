/*
 * Sign-in contract; outcomes arrive through Success and Failure events, not return values.
 */
using System;

namespace DrataVia {
	public interface IAuth {
		event EventHandler Success;
		event EventHandler Failure;

        AuthType AuthType { get; }

		void SignOut();
		void SignIn();
	}
}
