/*
 * Runs manual and daily alerts for a datatype and changes a datatype's state. Each public run
 * links the caller's token through LinkToken, waits for _notificationSupport to start, and checks
 * the datatype with ThrowIfDisabledDatatype before handing the metadata, item and parameters to an
 * internal runner; only the manual runs validate the time range. The overloads differ in where
 * their parameters come from: caller-supplied ones are tagged BasedOnDate, and the datatype's
 * defaults are tagged CalculatedFromDataset. The state change reads the current state under a
 * per-datatype lock, limits Dormant moves to admins, persists admin changes, updates the shared
 * state map and raises DatatypeStateChanged.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.Exceptions;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Analytics.AlertManager;

public partial class AlertManager : BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>,
	Torritix.TechHub.Analytics.Interfaces.IAlertManager
{
	/// <inheritdoc/>
	public async Task<IEnumerable<IAlertDatatypeItem>> RunAlertAsync(DatatypeId datatypeId, ClientAppId clientAppId, ItemId itemId,
		DateTimeOffset fromTime, DateTimeOffset toTime, IAlertParameters? parameters, CancellationToken ct)
	{
		using CancellationTokenSource ctSource = LinkToken(ct);
		// Reassigning ct makes every later wait and call observe the linked token, which the using
		// declaration disposes when the method returns.
		ct = ctSource.Token;

		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

		ThrowIfDisabledDatatype(datatypeId);
		ValidateTimeParameters(fromTime, toTime, _log);

		// The caller's parameters, which may be null, are passed unchanged and tagged BasedOnDate,
		// unlike the overload without parameters.
		var result = await RunComputedAlertInternalAsync(clientAppId,
			GetMetadata(datatypeId), itemId, fromTime, toTime,
			parameters, AlertParameterType.BasedOnDate,
			ComputedAlertType.Manual,
			ct);

		return result;
	}

	/// <inheritdoc/>
	public async Task<IEnumerable<IAlertDatatypeItem>> RunAlertAsync(DatatypeId datatypeId, ClientAppId clientAppId,
		ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct)
	{
		using CancellationTokenSource ctSource = LinkToken(ct);
		ct = ctSource.Token;

		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

		ThrowIfDisabledDatatype(datatypeId);
		ValidateTimeParameters(fromTime, toTime, _log);

		var datatypeMetadata = GetMetadata(datatypeId);

		// This overload never takes caller parameters; it always uses the metadata's
		// DefaultAlertParameters, tagged CalculatedFromDataset.
		var result = await RunComputedAlertInternalAsync(clientAppId, datatypeMetadata, itemId,
			fromTime, toTime, datatypeMetadata.DefaultAlertParameters,
			AlertParameterType.CalculatedFromDataset,
			ComputedAlertType.Manual,
			ct);

		return result;
	}

	/// <inheritdoc/>
	public async Task<IEnumerable<IAlertDatatypeItem>> RunDailyAlertAsync(ClientAppId clientAppId,
		DatatypeId datatypeId,
		ItemId itemId,
		DateOnly alertDate,
		CancellationToken ct)
	{
		using CancellationTokenSource ctSource = LinkToken(ct);
		ct = ctSource.Token;

		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

		// No time-range validation happens here, because the run covers the single alertDate and
		// is tagged Daily.
		ThrowIfDisabledDatatype(datatypeId);

		var datatypeMetadata = GetMetadata(datatypeId);

		var result = await RunDailyAlertInternalAsync(clientAppId, datatypeId, itemId,
			alertDate, datatypeMetadata.DefaultAlertParameters, AlertParameterType.CalculatedFromDataset,
			ComputedAlertType.Daily, ct);

		return result;
	}

	/// <summary>
	/// The role decides two things: whether a move to or from Dormant is allowed, and whether the
	/// change is persisted to the DB. Non-admin changes only touch the in-memory _datatypeStates
	/// map.
	/// </summary>
	private async Task SetDatatypeStateInternalAsync(DatatypeId datatypeId, DatatypeState state, UserRole role, CancellationToken ct)
	{
		if (AvailableDatatypeMetadata == null)
		{
			throw new DtpException("Cannot call SetDatatypeStateAsync before the collectors have been started.");
		}

		var metadata = GetMetadata(datatypeId) ??
			throw new ArgumentException("No metadata corresponds to id datatypeId", nameof(datatypeId));

		var curState = default(DatatypeState);

		// The lock guards only this read, and curState is the snapshot that later checks compare
		// against and the event reports.
		using (await _datatypeStatesAccess.AcquireAsync(datatypeId, ct))
		{
			curState = GetDatatypeStateInternal(datatypeId);
		}

		// For a non-admin caller, Enabled to Disabled passes this check, but Dormant to Enabled or
		// Enabled to Dormant throws a ConfigurationException.
		if ((curState == DatatypeState.Dormant) || (state == DatatypeState.Dormant))
		{
			if (role != UserRole.Admin)
			{
				throw new Torritix.TechHub.Configuration.ConfigurationException($"A caller with role {role} cannot change a datatype from/to {DatatypeState.Dormant}");
			}
		}

		if (role == UserRole.Admin)
		{
			// A false result becomes a DtpException, and any failure is logged and rethrown before
			// the in-memory state or the event is touched.
			try
			{
				// Persist the state to the DB
				if (!await _analyticsDm.UpdateDatatypeStateAsync(datatypeId, state, ct))
				{
					throw new DtpException("The admin state change was not persisted to the DB");
				}
			}
			catch (Exception ex)
			{
				_log.Error(ex, "Failed to persist admin state change");
				throw;
			}

			// Requests are controlled only for subscription datatypes, and only after the DB write
			// succeeded.
			if (metadata.AlertType == AlertType.Subscription)
			{
				await ControlRequestsAsync(metadata, state, ct);
			}
		}

		try
		{
			// An enabled subscription datatype that still has custom alert requests keeps its
			// state when a non-admin caller asks it to become disabled. The early return also skips the state-changed
			// event, so listeners see nothing for this call.
			if ((role != UserRole.Admin) &&
				(metadata.AlertType == AlertType.Subscription) &&
				(curState == DatatypeState.Enabled) &&
				(state == DatatypeState.Disabled) &&
				_customAlertRequests.Any(x => x.Key.DatatypeId == datatypeId))
			{
				_log.Info($"Ignoring request for {metadata.Name} to become dormant as it is currently enabled with active requests");
				return;
			}
			else
			{
				_datatypeStates[datatypeId] = state;
			}
		}
		catch (Exception ex)
		{
			_log.Error("Failed to change the state of a datatype").Debug(datatypeId, ex);
			throw;
		}

		// The event carries both the previous and the new state, and it fires even when the two
		// are equal.
		if (this.DatatypeStateChanged != null)
		{
			await this.DatatypeStateChanged.SafeInvokeAsync(this, new(datatypeId, curState, state));
		}
	}
}
