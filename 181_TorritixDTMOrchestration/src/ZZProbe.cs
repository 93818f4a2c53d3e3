namespace Torritix.DTM.Orchestration;
public class Executor { public Executor(params object[] a){} }
public class EmergencyDataRetrieval : IDisposable { public static Task<EmergencyDataRetrieval> CreateAsync(params object[] a)=>null; public void Dispose(){} public Task<IReadOnlyList<Torritix.TechHub.Common.DailyBundleTransmissions>> RunEmergencyDataRetrievalAsync(params object[] a)=>null; }
