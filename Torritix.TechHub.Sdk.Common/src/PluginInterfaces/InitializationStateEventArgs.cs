using System;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces;

/// <summary>
/// Used for sending the notification of the current initialization state.
/// </summary>
public class InitializationStateEventArgs : EventArgs
{
	/// <summary>
	/// Gets the <see cref="PluginInterfaces.InitializationState"/> value.
	/// </summary>
	public InitializationState CurrentState { get; init; }

	/// <summary>
	/// Ctor.
	/// </summary>
	/// <param name="currentState">Value to use for <see cref="CurrentState"/> property.
	/// Must pass validation as else exception will be thrown.</param>
	public InitializationStateEventArgs(InitializationState currentState) => CurrentState = EnumValidator.Validate(currentState);
}
