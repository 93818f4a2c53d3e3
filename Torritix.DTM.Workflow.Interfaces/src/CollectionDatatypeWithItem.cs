/*
 * Positional record pairing a collection datatype item with a Type.
 */
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using System;

namespace Torritix.DTM.Workflow
{
    public record CollectionDatatypeWithItem(Type Type, ICollectionDatatypeItem DatatypeItem);
}
