#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Nvme {

  public sealed partial class IdentifyControllerData {
    public static partial class Types {
      public sealed partial class ReadRecoveryLevelsSupported {
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<ReadRecoveryLevelsSupported> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Torritix.Serdes.Nvme.IdentifyControllerData.Descriptor.NestedTypes[4]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ReadRecoveryLevelsSupported() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ReadRecoveryLevelsSupported(ReadRecoveryLevelsSupported other) : this() {
          level0_ = other.level0_;
          level1_ = other.level1_;
          level2_ = other.level2_;
          level3_ = other.level3_;
          level4_ = other.level4_;
          level5_ = other.level5_;
          level6_ = other.level6_;
          level7_ = other.level7_;
          level8_ = other.level8_;
          level9_ = other.level9_;
          level10_ = other.level10_;
          level11_ = other.level11_;
          level12_ = other.level12_;
          level13_ = other.level13_;
          level14_ = other.level14_;
          level15_ = other.level15_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ReadRecoveryLevelsSupported Clone() {
          return new ReadRecoveryLevelsSupported(this);
        }

        /// <summary>Field number for the "level_0" field.</summary>
        public const int Level0FieldNumber = 1;

        private bool level0_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Level0 {
          get { return level0_; }
          set {
            level0_ = value;
          }
        }

        /// <summary>Field number for the "level_1" field.</summary>
        public const int Level1FieldNumber = 2;

        private bool level1_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Level1 {
          get { return level1_; }
          set {
            level1_ = value;
          }
        }

        /// <summary>Field number for the "level_2" field.</summary>
        public const int Level2FieldNumber = 3;

        private bool level2_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Level2 {
          get { return level2_; }
          set {
            level2_ = value;
          }
        }

        /// <summary>Field number for the "level_3" field.</summary>
        public const int Level3FieldNumber = 4;

        private bool level3_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Level3 {
          get { return level3_; }
          set {
            level3_ = value;
          }
        }

        /// <summary>Field number for the "level_4" field.</summary>
        public const int Level4FieldNumber = 5;

        private bool level4_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Level4 {
          get { return level4_; }
          set {
            level4_ = value;
          }
        }

        /// <summary>Field number for the "level_5" field.</summary>
        public const int Level5FieldNumber = 6;

        private bool level5_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Level5 {
          get { return level5_; }
          set {
            level5_ = value;
          }
        }

        /// <summary>Field number for the "level_6" field.</summary>
        public const int Level6FieldNumber = 7;

        private bool level6_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Level6 {
          get { return level6_; }
          set {
            level6_ = value;
          }
        }

        /// <summary>Field number for the "level_7" field.</summary>
        public const int Level7FieldNumber = 8;

        private bool level7_;

        /// <summary>Field number for the "level_8" field.</summary>
        public const int Level8FieldNumber = 9;

        private bool level8_;

        /// <summary>Field number for the "level_9" field.</summary>
        public const int Level9FieldNumber = 10;

        private bool level9_;

        /// <summary>Field number for the "level_10" field.</summary>
        public const int Level10FieldNumber = 11;

        private bool level10_;

        /// <summary>Field number for the "level_11" field.</summary>
        public const int Level11FieldNumber = 12;

        private bool level11_;

        /// <summary>Field number for the "level_12" field.</summary>
        public const int Level12FieldNumber = 13;

        private bool level12_;

        /// <summary>Field number for the "level_13" field.</summary>
        public const int Level13FieldNumber = 14;

        private bool level13_;

        /// <summary>Field number for the "level_14" field.</summary>
        public const int Level14FieldNumber = 15;

        private bool level14_;

        /// <summary>Field number for the "level_15" field.</summary>
        public const int Level15FieldNumber = 16;

        private bool level15_;
      }
    }
  }

}

#endregion Designer generated code
