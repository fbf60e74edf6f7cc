using System.Collections.Generic;

namespace GALREVAN.Framework.Entities
{
    /// <summary>
    /// A label attached to an entity; it is sent to the service as JSON. No call here reads its
    /// fields.
    /// </summary>
    public class LabelsObj
    {
    }

    public interface ILabelObjectsEntity
    {
        List<LabelsObj>? LabelsObjs { get; set; }
    }
}
