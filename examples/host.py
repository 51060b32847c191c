#!/usr/bin/env python3
"""The host's part: load SalesforceEngine.dll through hostfxr and drive its handle API.

    python3 examples/host.py "<connection string>" "<SQL>" [path/to/SalesforceEngine.dll]

Creates the factory and a connection, sets the connection string, opens it, runs the SQL and
prints the column names and rows (tab-separated), releasing every handle. A call that returns -1
prints the engine's last error and the script exits with 1.
"""
import ctypes as C
import glob
import os
import shutil
import sys

HERE = os.path.dirname(os.path.abspath(__file__))
DEFAULT_DLL = os.path.join(HERE, "..", "src", "bin", "Debug", "net10.0", "SalesforceEngine.dll")
HDT_LOAD_ASSEMBLY_AND_GET_FUNCTION_POINTER = 5

P = C.c_void_p
PP = C.POINTER(C.c_void_p)
PI = C.POINTER(C.c_int32)


def load_hostfxr():
    root = os.environ.get("DOTNET_ROOT") or os.path.dirname(os.path.realpath(shutil.which("dotnet")))
    found = sorted(glob.glob(os.path.join(root, "host", "fxr", "*", "libhostfxr.so")))
    if not found:
        sys.exit("libhostfxr.so not found under " + root)
    return C.CDLL(found[-1])


class Engine:
    def __init__(self, dll):
        self.dll = os.path.abspath(dll)
        fxr = load_hostfxr()
        fxr.hostfxr_initialize_for_runtime_config.argtypes = [C.c_char_p, P, PP]
        fxr.hostfxr_get_runtime_delegate.argtypes = [P, C.c_int32, PP]
        ctx = P()
        config = os.path.splitext(self.dll)[0] + ".runtimeconfig.json"
        rc = fxr.hostfxr_initialize_for_runtime_config(config.encode(), None, C.byref(ctx))
        if rc < 0 or not ctx:
            sys.exit("hostfxr_initialize_for_runtime_config failed: 0x%08x" % (rc & 0xFFFFFFFF))
        load = P()
        rc = fxr.hostfxr_get_runtime_delegate(ctx, HDT_LOAD_ASSEMBLY_AND_GET_FUNCTION_POINTER, C.byref(load))
        if rc != 0:
            sys.exit("hostfxr_get_runtime_delegate failed: 0x%08x" % (rc & 0xFFFFFFFF))
        self.load = C.CFUNCTYPE(C.c_int32, C.c_char_p, C.c_char_p, C.c_char_p, C.c_char_p, P, PP)(load.value)

    def fn(self, type_name, method, restype, *argtypes):
        """A function pointer to Devart.<type_name>.<method>, typed by its nested delegate."""
        asm_type = "Devart.%s, SalesforceEngine" % type_name
        delegate = "Devart.%s+%sDelegate, SalesforceEngine" % (type_name, method)
        ptr = P()
        rc = self.load(self.dll.encode(), asm_type.encode(), method.encode(), delegate.encode(), None, C.byref(ptr))
        if rc != 0:
            sys.exit("cannot load %s.%s: 0x%08x" % (type_name, method, rc & 0xFFFFFFFF))
        return C.CFUNCTYPE(restype, *argtypes)(ptr.value)


def utf16(text):
    """A UTF-16-LE buffer and its char count (ctypes' c_wchar is 4 bytes on Linux)."""
    data = text.encode("utf-16-le")
    return C.create_string_buffer(data, len(data) + 2), len(data) // 2


def main(argv):
    if len(argv) < 3:
        sys.exit(__doc__)
    e = Engine(argv[3] if len(argv) > 3 else DEFAULT_DLL)
    i32 = C.c_int32
    api = "AdoNetWrapper."
    create_factory = e.fn("Python.SalesforceEngine.SalesforceApi", "CreateFactory", P, PP)
    release_factory = e.fn(api + "ProviderFactoryApi", "ReleaseFactory", i32, P)
    create_connection = e.fn(api + "ProviderFactoryApi", "CreateConnection", i32, P, PP)
    get_last_error = e.fn(api + "LastErrorApi", "GetLastError", P, P)
    get_string_ptr = e.fn(api + "BaseApi", "GetStringPtr", P, P, PI)
    release_string = e.fn(api + "BaseApi", "ReleaseString", None, P)
    con_api = api + "ConnectionApi"
    set_connection_string = e.fn(con_api, "SetConnectionString", i32, P, P, i32)
    open_connection = e.fn(con_api, "OpenConnection", i32, P)
    close_connection = e.fn(con_api, "CloseConnection", i32, P)
    create_command = e.fn(con_api, "CreateConnectionCommand", i32, P, PP)
    release_connection = e.fn(con_api, "ReleaseConnection", i32, P)
    cmd_api = api + "CommandApi"
    set_command_text = e.fn(cmd_api, "SetCommandText", i32, P, P, i32)
    execute_reader = e.fn(cmd_api, "ExecuteCommandReader", i32, P, PP)
    release_command = e.fn(cmd_api, "ReleaseCommand", i32, P)
    rdr_api = api + "DataReaderApi"
    field_count = e.fn(rdr_api, "GetDataReaderFieldCount", i32, P, PI)
    field_name = e.fn(rdr_api, "GetFieldName", i32, P, i32, PP)
    read = e.fn(rdr_api, "ReadDataReader", i32, P, PI)  # bool travels as a 4-byte int
    is_null = e.fn(rdr_api, "GetFieldIsDBNull", i32, P, i32, PI)
    as_string = e.fn(rdr_api, "GetFieldAsString", i32, P, i32, PP)
    close_reader = e.fn(rdr_api, "CloseDataReader", i32, P)
    release_reader = e.fn(rdr_api, "ReleaseDataReader", i32, P)

    def take_string(handle):
        """Reads a pinned string handle and frees it."""
        if not handle:
            return None
        n = i32()
        p = get_string_ptr(handle, C.byref(n))
        text = C.string_at(p, 2 * n.value).decode("utf-16-le") if p else ""
        release_string(handle)
        return text

    class Failed(Exception):
        pass

    def check(rc, handle, what):
        if rc == -1:
            raise Failed("%s: %s" % (what, take_string(get_last_error(handle))))
        if rc != 0:
            raise Failed("%s: return code %d" % (what, rc))

    err = P()
    fac = create_factory(C.byref(err))
    if not fac:
        print("CreateFactory:", take_string(err.value))
        return 1
    con, cmd, rdr = P(), P(), P()
    status = 0
    try:
        check(create_connection(fac, C.byref(con)), fac, "CreateConnection")
        buf, n = utf16(argv[1])
        check(set_connection_string(con, buf, n), con, "SetConnectionString")
        check(open_connection(con), con, "OpenConnection")
        check(create_command(con, C.byref(cmd)), con, "CreateConnectionCommand")
        buf, n = utf16(argv[2])
        check(set_command_text(cmd, buf, n), cmd, "SetCommandText")
        check(execute_reader(cmd, C.byref(rdr)), cmd, "ExecuteCommandReader")
        count = i32()
        check(field_count(rdr, C.byref(count)), rdr, "GetDataReaderFieldCount")
        names = []
        for i in range(count.value):
            h = P()
            check(field_name(rdr, i, C.byref(h)), rdr, "GetFieldName")
            names.append(take_string(h.value))
        print("\t".join(names))
        more, null = i32(), i32()
        while True:
            check(read(rdr, C.byref(more)), rdr, "ReadDataReader")
            if not more.value:
                break
            row = []
            for i in range(count.value):
                check(is_null(rdr, i, C.byref(null)), rdr, "GetFieldIsDBNull")
                if null.value:
                    row.append("NULL")
                    continue
                h = P()
                check(as_string(rdr, i, C.byref(h)), rdr, "GetFieldAsString")
                row.append(take_string(h.value))
            print("\t".join(row))
        check(close_reader(rdr), rdr, "CloseDataReader")
        check(close_connection(con), con, "CloseConnection")
    except Failed as failure:
        print(failure)
        status = 1
    finally:
        if rdr:
            release_reader(rdr)
        if cmd:
            release_command(cmd)
        if con:
            release_connection(con)
        release_factory(fac)
    return status


if __name__ == "__main__":
    sys.exit(main(sys.argv))
