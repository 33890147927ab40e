/*
 * Exposes restoring a named resource of a procedure as the restore_resource action, handing the
 * work to a ProcedureHandler.
 */
using Common.Models.Data;
using Common.Models.Results;
using Warship.Models.Handlers;

namespace Warship.Models.Actions
{
	public class ProceduresActions: ActionNode
	{
		/// <summary>
		/// One handler instance is created per node and shared by both overloads.
		/// </summary>
		private readonly ProcedureHandler _procedureHandlers = new ProcedureHandler();

		public ProceduresActions() : base(false)
		{
			AddAction("restore_resource", RestoreResource);
		}
	    
		private ITransactionResult RestoreResource(IPlayerData player, object[] args)
		{
		    // args must hold two strings: the procedure id at index 0 and the resource name at
		    // index 1.
		    var procedureId = (string)args[0];
		    var resourceName = (string) args[1];
		    return _procedureHandlers.RestoreResource(player, procedureId, resourceName);
		}
	    
		public ITransactionResult RestoreResource(IPlayerData player, string procedureId, string resourceName)
		{
			var result = _procedureHandlers.RestoreResource(player, procedureId, resourceName);
		    if (result.Success)
		        RemoteCall("restore_resource", procedureId, resourceName);
			return result;
		}
	}
}
