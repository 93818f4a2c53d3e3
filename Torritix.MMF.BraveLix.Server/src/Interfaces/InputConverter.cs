namespace Torritix.MMF.BraveLix.Server.Interfaces;

/// <summary>
/// Turns the request of an API into the input of a model.
/// </summary>
public delegate TInput InputConverter<in TRequestIn, out TInput>(TRequestIn request);
