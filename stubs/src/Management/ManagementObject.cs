// Stand-in for System.Management.ManagementObject and ManagementClass, the WMI instances and classes of
// the Windows host, which this machine lacks (see WmiRepository.cs). A method runs only where the
// stand-in's file lists it for the object's class (it gives the file's out parameters); any other
// fails with InvalidMethod, as in WMI.
using System.Text.Json;

namespace System.Management
{
    public class InvokeMethodOptions
    {
    }

    public class ObjectGetOptions
    {
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject(string nameSpace, string className)
            : base(nameSpace, className)
        {
        }

        /// <summary>
        /// The instances that GetRelated gives, by class (the file's "__RELATED").
        /// </summary>
        internal JsonElement Related { get; set; }

        /// <summary>
        /// The object's path: its namespace and class.
        /// </summary>
        public ManagementPath Path => ClassPath;

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            if (!WmiRepository.HasMethod(ClassPath.NamespacePath, ClassPath.ClassName, methodName))
            {
                throw new ManagementException(ManagementStatus.NotFound, "Not found ");
            }

            return new ManagementBaseObject(ClassPath.NamespacePath, "__PARAMETERS");
        }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options) =>
            WmiRepository.InvokeMethod(ClassPath.NamespacePath, ClassPath.ClassName, methodName);

        public ManagementObjectCollection GetRelated(string relatedClass) =>
            new(() => WmiRepository.Related(this, relatedClass));
    }

    public class ManagementClass : ManagementObject
    {
        public ManagementClass(string path)
            : this(new ManagementPath(path))
        {
        }

        public ManagementClass(string scope, string path, ObjectGetOptions options)
            : this(new ManagementPath(WmiRepository.NormalizeNamespace(scope) + ":" + path))
        {
        }

        private ManagementClass(ManagementPath path)
            : base(path.NamespacePath, path.ClassName)
        {
        }

        /// <summary>
        /// A new instance of the class, without properties until they are set.
        /// </summary>
        public ManagementObject CreateInstance()
        {
            if (!WmiRepository.HasClass(ClassPath.NamespacePath, ClassPath.ClassName))
            {
                throw new ManagementException(ManagementStatus.NotFound, "Not found ");
            }

            return new ManagementObject(ClassPath.NamespacePath, ClassPath.ClassName);
        }

        /// <summary>
        /// The class's instances; a namespace or class that the file lacks fails as WMI does.
        /// </summary>
        public ManagementObjectCollection GetInstances()
        {
            WmiRepository.GetNamespace(ClassPath.NamespacePath);
            var query = WqlQuery.Parse("SELECT * FROM " + ClassPath.ClassName);
            return new ManagementObjectCollection(() => WmiRepository.Select(ClassPath.NamespacePath, query, ManagementStatus.NotFound));
        }
    }
}
