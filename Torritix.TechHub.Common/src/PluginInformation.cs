namespace Torritix.TechHub.Common
{
    /// <summary>
    /// Holds information about plugins.
    /// </summary>
    public static class PluginInformation
    {
        /// <summary>
        /// Holds analytics plugin IDs.
        /// </summary>
        public struct Analytics
        {
            /// <summary>
            /// Alert Manager.
            /// </summary>
            public struct AlertManager
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{9db632b8-6544-4bff-bc05-786db0b30f8f}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Analysis Manager.
            /// </summary>
            public struct AnalysisManager
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{c7be32e6-670a-4e0d-8752-c895859bbe0b}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Data Manager.
            /// </summary>
            public struct DataManager
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{7655467a-8988-4e0b-879a-db79ca2d6c4a}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Client Request Handler.
            /// </summary>
            public struct ClientRequestHandler
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{e42712de-b325-4513-961f-46d454d00e43}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }
        }

        /// <summary>
        /// Holds commodity plugin IDs.
        /// </summary>
        public struct Commodity
        {
            /// <summary>
            /// Commodity Manager.
            /// </summary>
            public struct CommodityManager
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{f76b9737-7e3a-482d-9b95-4c6d517bb8b7}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Client Request Handler.
            /// </summary>
            public struct ClientRequestHandler
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{b958ae4e-12bd-4135-afe3-6c4843a093c7}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Data Manager.
            /// </summary>
            public struct DataManager
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{a9071903-ac2d-4051-9a8f-9e213a3dce96}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }
        }

        /// <summary>
        /// Holds instrumentation plugin IDs.
        /// </summary>
        public struct Instrumentation
        {
            /// <summary>
            /// Collection Manager.
            /// </summary>
            public struct CollectionManager
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{a7036587-de7b-46a5-a946-647c1916408d}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Data Manager.
            /// </summary>
            public struct DataManager
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{2f2b6c6b-b306-4a6c-933a-71ac7ae1db30}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Client Request Handler.
            /// </summary>
            public struct ClientRequestHandler
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{8328a7f0-21b0-41cd-85bf-7e019afd273d}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// User Process Proxy.
            /// </summary>
            /// <remarks>Runs in the user-session.</remarks>
            public struct UserProcessProxy
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{9fe95920-fd79-4401-a936-24e230bd82e8}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }
        }

        /// <summary>
        /// Holds the plugin version that plugins name in their requirements.
        /// </summary>
        public struct Version
        {
            /// <summary>
            /// Version value.
            /// </summary>
            public const string Value = "3.5.13.8973";
        }

        /// <summary>
        /// Holds workflow plugin IDs.
        /// </summary>
        public struct Workflow
        {
            /// <summary>
            /// Data Manager.
            /// </summary>
            public struct DataManager
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{3C9306B7-CFBE-4936-8B45-B60C8ACA7EDC}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Workflow Manager.
            /// </summary>
            public struct Manager
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{689DA439-A15C-4DD5-BB45-5D3732EF6DC0}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }
        }

        /// <summary>
        /// Holds diagnostics plugin IDs.
        /// </summary>
        public struct Diagnostics
        {
            /// <summary>
            /// DiagnosticManager.
            /// </summary>
            public struct DiagnosticManager
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{4c72ca2a-9a61-40f1-8805-ffef3b3ecf8f}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Data Manager.
            /// </summary>
            public struct DataManager
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{cb149472-34f2-4f52-8229-9bcb6f0fc80f}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Client Request Handler.
            /// </summary>
            public struct ClientRequestHandler
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{df67dc9e-bb40-41f2-8e21-438db362a968}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }
        }

        /// <summary>
        /// Holds data manager plugin IDs.
        /// </summary>
        public struct DataManager
        {
            /// <summary>
            /// Data Store Plugin.
            /// </summary>
            public struct DataStorePlugin
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{024189cd-e1fe-49a9-b07e-e0d9ac262945}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Secure File Store Plugin.
            /// </summary>
            public struct SecureFileStorePlugin
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{c073f24f-5935-4be4-a5ad-ae7233b8e554}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Message Bus Plugin.
            /// </summary>
            public struct MessageBusPlugin
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{d3904286-4d4e-4d89-b046-225d9674e5f0}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }
        }

        /// <summary>
        /// Holds transmission plugin IDs.
        /// </summary>
        public struct Transmission
        {
            /// <summary>
            /// Transmission Manager.
            /// </summary>
            public struct TransmissionManager
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{f92f513c-78cd-46ca-88a3-8dca12e24ae0}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Client Request Handler.
            /// </summary>
            public struct ClientRequestHandler
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{1c7af1c7-95e9-4db4-b049-7350c2f82a2a}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Data Manager.
            /// </summary>
            public struct DataManager
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{755fa043-3b6c-45c6-8eb5-8b5a80e0ea14}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Privacy Plugin.
            /// </summary>
            public struct PrivacyPlugin
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{d0187e3d-e664-4626-8dac-795fdbba9852}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }
        }

        /// <summary>
        /// Holds orchestration plugin IDs.
        /// </summary>
        public struct Orchestration
        {
            /// <summary>
            /// Orchestrator.
            /// </summary>
            public struct Orchestrator
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{f9e69511-0fdc-46b9-86b4-69993bcd314d}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Data Manager.
            /// </summary>
            public struct DataManager
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{ee7a4e17-f8e0-4e69-b7c3-3ee7f245880a}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }
        }

        /// <summary>
        /// Holds configuration plugin IDs.
        /// </summary>
        public struct Configuration
        {
            /// <summary>
            /// Manager.
            /// </summary>
            public struct Manager
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{5B615E53-F9E3-4357-B08B-3A68CFC705B2}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }
        }

        /// <summary>
        /// Holds ClientSdk plugin IDs.
        /// </summary>
        public struct ClientSdk
        {
            /// <summary>
            /// Instrumentation.
            /// </summary>
            public struct Instrumentation
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{8b6c68f2-2ea7-4081-9747-6f58b486cd52}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Diagnostics.
            /// </summary>
            public struct Diagnostics
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{093215d0-955c-427f-a6b7-f2cb06bf032a}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Analytics.
            /// </summary>
            public struct Analytics
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{30adf183-867b-4b30-8f61-691678321076}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Transmission.
            /// </summary>
            public struct Transmission
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{9ffe3dcc-43c9-422d-bf91-1d76216c2382}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Commodity.
            /// </summary>
            public struct Commodity
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{bbfe4df2-0231-47a6-afa1-c18603eac5aa}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// DTM.
            /// </summary>
            public struct DTM
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{7e77c4ca-d56d-429e-86d7-76975fc709a6}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }

            /// <summary>
            /// Client Request Handler.
            /// </summary>
            public struct ClientRequestHandler
            {
                /// <summary>
                /// Plugin ID.
                /// </summary>
                public const string Id = "{F1E20F0F-7E50-4EF3-9D23-AC235F6190B9}";

                /// <summary>
                /// Guid.
                /// </summary>
                public static readonly System.Guid Guid = new System.Guid(Id);
            }
        }
    }
}
