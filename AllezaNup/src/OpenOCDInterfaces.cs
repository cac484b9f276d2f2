/*
 * Declares shared enums, a selection delegate and one-method interfaces. They let callers start a
 * rescan, open, program, save, switch modes or read memory without knowing the concrete type.
 */
using System;

namespace Alleza.Nup {
    /// <summary>
    /// ErrorOK is zero. The other members follow as 1 to 4 in the order they are declared.
    /// </summary>
    public enum ParserErrors { ErrorOK = 0, ErrorTimeOut, ErrorPing, ErrorFormat, ErrorNonCCM };
    public enum OemOptions { dormelor, velvito, selrerex, sony, dorvanex, ralrerio, ixrino, dravonix, marshall, };

    public delegate void ObjectSelected(Object sender, PropertyEventArgs e);

    public interface IJTAGRescan {
        void JTAGRescan();
    }
    public interface IOpenable {
        void Open();
    }
    public interface IProgramable {
        void ProgramManual();
    }
    public interface ISaveable {
        void Save();
    }
    public interface ISetAutomode {
        void SetAutomode();
    }
    public interface ISetManualmode {
        void SetManualmode();
    }
    public interface IRead {
        void ReadMemory();
    }
}
