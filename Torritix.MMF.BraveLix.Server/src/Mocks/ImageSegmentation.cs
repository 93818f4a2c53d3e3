/*
 * Stands in for a real image segmentation model by returning fixed, hand-written detection results
 * instead of running inference. Two static factories build the box lists: one gives a default
 * eight-box scene, and the other picks a named scenario, falling back to the default for any other
 * name. The RunAsync overloads ignore their input, trace id and token, and return one of these
 * lists as an already completed task. The constraint methods report one supported constraint and
 * freshly generated ids, and disposal only sets a flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Torritix.ModelManagement.Framework.CapabilityContracts.ImageSegmentation;
using Torritix.ModelManagement.Framework.Imaging;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

namespace Torritix.MMF.BraveLix.Server.Mocks;

[ExcludeFromCodeCoverage]
public partial class ImageSegmentation : IImageSegmentation
{
    /// <summary>
    /// Read only inside Dispose(bool); the other members keep working after disposal.
    /// </summary>
    private bool disposedValue;

    /// <summary>
    /// Creates a mock ImageSegmentation result with predefined test bounding boxes for testing purposes.
    /// </summary>
    /// <returns>
    /// An ImageSegmentationOutput containing 8 predefined mock bounding boxes representing
    /// typical detection scenarios including people, vehicles, and traffic objects with realistic
    /// coordinates and confidence scores.
    /// </returns>
    public static ImageSegmentationOutput CreateMockISOutput ()
    {
        // Each call builds a new output with new boxes, so a result is never shared between calls.
        return new ImageSegmentationOutput (
      [
        // Primary person detection (high confidence)
        new BoundingBox("person", 120, 180, 180, 280, 0.95f),

        // Vehicle detection
        new BoundingBox("car", 350, 220, 200, 120, 0.87f),

        // Bicycle detection
        new BoundingBox("bicycle", 50, 300, 80, 120, 0.72f),

        // Animal detection
        new BoundingBox("dog", 280, 400, 90, 85, 0.68f),

        // Traffic infrastructure
        new BoundingBox("traffic_light", 500, 50, 25, 60, 0.91f),

        // Additional person (partially occluded)
        new BoundingBox("person", 600, 150, 170, 290, 0.88f),

        // Motorcycle detection
        new BoundingBox("motorcycle", 450, 280, 110, 95, 0.74f),

        // Stop sign detection
        new BoundingBox("stop_sign", 700, 100, 40, 40, 0.83f)
      ]);
    }

    /// <summary>
    /// Creates mock ImageSegmentation output with configurable scenarios for testing different bounding box configurations.
    /// </summary>
    /// <param name="scenario">Test scenario: "empty", "single", "crowded", "traffic", "low_confidence"</param>
    /// <returns>ImageSegmentationOutput configured for the specified test scenario</returns>
    public static ImageSegmentationOutput CreateMockISOutputWithScenario (string scenario)
    {
        // ToLower makes the match case-insensitive, so "Crowded" selects the crowded set, and a
        // null scenario throws NullReferenceException before any case is tried. Any unlisted name
        // returns the eight-box default. Case sizes: empty 0, single 1, crowded 9 (five people,
        // two cars, two bicycles), traffic 7, and low_confidence 4, with every confidence at or
        // below 0.55.
        return scenario.ToLower() switch
        {
            "empty" => new ImageSegmentationOutput([]),

            "single" => new ImageSegmentationOutput([
                new BoundingBox("person", 100, 100, 150, 200, 0.95f)
            ]),

            "crowded" => new ImageSegmentationOutput([
                // Multiple people scenario
                new BoundingBox("person", 10, 50, 80, 150, 0.92f),
                new BoundingBox("person", 100, 60, 85, 160, 0.89f),
                new BoundingBox("person", 200, 45, 90, 170, 0.94f),
                new BoundingBox("person", 300, 55, 75, 145, 0.87f),
                new BoundingBox("person", 400, 70, 80, 155, 0.91f),
                // Mixed vehicles
                new BoundingBox("car", 50, 250, 200, 100, 0.96f),
                new BoundingBox("car", 300, 240, 180, 95, 0.93f),
                // Urban context
                new BoundingBox("bicycle", 150, 200, 60, 80, 0.78f),
                new BoundingBox("bicycle", 250, 210, 65, 85, 0.81f)
            ]),

            "traffic" => new ImageSegmentationOutput([
                // Traffic scene
                new BoundingBox("car", 100, 200, 180, 120, 0.94f),
                new BoundingBox("car", 300, 180, 200, 140, 0.91f),
                new BoundingBox("truck", 550, 150, 250, 180, 0.88f),
                new BoundingBox("bus", 50, 100, 300, 200, 0.92f),
                new BoundingBox("traffic_light", 400, 20, 30, 70, 0.85f),
                new BoundingBox("stop_sign", 600, 80, 45, 45, 0.79f),
                new BoundingBox("person", 150, 320, 70, 130, 0.76f)
            ]),

            "low_confidence" => new ImageSegmentationOutput([
                // Low confidence detections
                new BoundingBox("person", 100, 100, 150, 200, 0.55f),
                new BoundingBox("car", 300, 200, 180, 120, 0.48f),
                new BoundingBox("bicycle", 200, 250, 80, 100, 0.32f),
                new BoundingBox("dog", 400, 300, 60, 70, 0.41f)
            ]),

            _ => CreateMockISOutput() // Default fallback
        };
    }
    /// <summary>
    /// Reports only the model group name constraint, in a new list on every call; the token is not
    /// observed.
    /// </summary>
    public ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync (CancellationToken ct)
    {
        return ValueTask.FromResult<IReadOnlyList<ConstraintId>>(new List<ConstraintId>() { ConstraintRegistry.ModelGroupNameConstraint.Id });
    }

    /// <summary>
    /// Ignores the requested id and always lists the same two string values, each tagged with a
    /// PluginId made from a new GUID, so the plugin ids change on every call.
    /// </summary>
    public ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync (ConstraintId id, CancellationToken ct)
    {
        return ValueTask.FromResult<IReadOnlyList<IConstraintValue>>(
           new List<IConstraintValue>
           {
                    ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string),"real-esrgan"),
                    ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string),"yolo-v3")
           });
    }

    /// <summary>
    /// Without constraints, the default eight-box scene comes back and the input is not examined.
    /// </summary>
    public Task<ImageSegmentationOutput> RunAsync (ImageSegmentationInput inputs, string traceId, CancellationToken ct)
    {
        return Task.FromResult<ImageSegmentationOutput>(CreateMockISOutput());
    }

    /// <summary>
    /// With constraints, the result is always the nine-box crowded scenario whatever the spec
    /// holds, so a box count of 9 rather than 8 shows which overload was reached.
    /// </summary>
    public Task<ImageSegmentationOutput> RunAsync (ImageSegmentationInput inputs, ConstraintSpec constraints, string traceId, CancellationToken ct)
    {
        return Task.FromResult<ImageSegmentationOutput>(CreateMockISOutputWithScenario("crowded"));
    }

    /// <summary>
    /// Returns one newly generated constraint id per call, unrelated to pluginId and to the id
    /// listed by GetSupportedConstraintsAsync.
    /// </summary>
    public ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsByPluginIdAsync (PluginId pluginId, CancellationToken ct)
    {
        return ValueTask.FromResult<IReadOnlyList<ConstraintId>>(new List<ConstraintId>() { ConstraintId.New() });
    }

    /// <summary>
    /// Gives the first of the two listed values regardless of pluginId or id, again under a freshly
    /// generated plugin id.
    /// </summary>
    public ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync (PluginId pluginId, ConstraintId id, CancellationToken ct)
    {
        return ValueTask.FromResult<IConstraintValue>(ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string), "real-esrgan"));
    }

    /// <summary>
    /// Reading this property throws NotSupportedException, so callers under test must not touch it.
    /// </summary>
    public ModelDescriptor ModelDescriptor => throw new NotSupportedException("ModelDescriptor is not available in this mock.");

    /// <summary>
    /// No resources are held, so disposing only marks the instance; a second call finds the flag
    /// set and does nothing.
    /// </summary>
    protected virtual void Dispose (bool disposing)
    {
        if (!disposedValue)
        {
            disposedValue = true;
        }
    }

    public void Dispose ()
    {
        
        Dispose(disposing: true);
        // Follows the standard pattern, so a finalizer, if one is added, does not run after
        // explicit disposal.
        GC.SuppressFinalize(this);
    }
}
