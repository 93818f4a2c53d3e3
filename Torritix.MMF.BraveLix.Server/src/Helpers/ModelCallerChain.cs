/*
 * Tries a fixed, ordered list of model callers and uses the first one that can handle a request,
 * so the whole list acts as one caller. A ModelNotFoundException or
 * UnsatisfiableConstraintsException from a caller means the next caller is tried; any other
 * exception stops the search and propagates. Cancellation is checked before each caller. When no
 * caller succeeds, both run methods throw ModelNotFoundException with the trace id appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.ModelManagement.Framework.Exceptions;
using Torritix.MMF.BraveLix.Server.Interfaces;
using Torritix.MMF.BraveLix.Server.ModelCaller;

namespace Torritix.MMF.BraveLix.Server.Helpers
{
    public class ModelCallerChain<TRequestIn, TResponseOut>
        : IModelCaller<TRequestIn, TResponseOut> where TResponseOut : class
    {
        private readonly IModelCaller<TRequestIn, TResponseOut>[] _callers;

        public ModelCallerChain(IEnumerable<IModelCaller<TRequestIn, TResponseOut>> callers)
        {
            // The callers are copied to an array once, so their order is fixed at construction and
            // the source sequence is enumerated only once.
            _callers = callers.ToArray();
        }

        public async Task<TResponseOut?> RunAsync(
          TRequestIn input,
          string? modelName = null,
          string? traceId = null,
          CancellationToken ct = default)
        {
            foreach (var caller in _callers)
            {
                ct.ThrowIfCancellationRequested();
                try
                {
                    // The first caller that reports support is the one that runs, and its result
                    // is returned as is, null included.
                    if (await caller.IsModelNameSupportedAsync(modelName, ct)) return await caller.RunAsync(input, modelName, traceId, ct);
                }
                catch (ModelManagementFrameworkException ex) when (ex is ModelNotFoundException || ex is UnsatisfiableConstraintsException) { }
            }

            throw new ModelNotFoundException("Unable to find a model to satisfy the request " + traceId);
        }

        public async Task StreamAsync(
          TRequestIn input,
          Action<ModelStreamResult<TResponseOut>> func,
          string? modelName = null,
          string? traceId = null,
          CancellationToken ct = default)
        {

            foreach (var caller in _callers)
            {
                ct.ThrowIfCancellationRequested();
                try
                {
                    // There is no support check here: each caller is asked to stream in turn until
                    // one finishes without throwing either of the two caught exceptions.
                    await caller.StreamAsync(input, func, modelName, traceId, ct);
                    return;
                }
                catch (ModelManagementFrameworkException ex) when (ex is ModelNotFoundException || ex is UnsatisfiableConstraintsException) { }
            }

            throw new ModelNotFoundException("Unable to find a model to satisfy the request " + traceId);
        }

        /// <summary>
        /// Returns true as soon as any caller supports the name; an empty chain returns false.
        /// </summary>
        public async Task<bool> IsModelNameSupportedAsync(string modelName, CancellationToken ct)
        {
            foreach (var caller in _callers)
            {
                ct.ThrowIfCancellationRequested();
                try
                {
                   if (await caller.IsModelNameSupportedAsync(modelName, ct)) return true;
                }
                catch (ModelManagementFrameworkException ex) when (ex is ModelNotFoundException || ex is UnsatisfiableConstraintsException) { }
            }
            return false;
        }
    }
}
