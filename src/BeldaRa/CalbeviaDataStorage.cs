/*
 * Wraps one SQL Server connection for calling stored procedures by name with positional argument
 * values. Each procedure's SqlCommand is built on first use, with its parameter list read from the
 * server, and then cached by name. ExecSProc and ExecSProcDS open the connection, fill and run the
 * command, and keep its parameter collection as the last call's parameters. They close the
 * connection again afterwards. GetParams and Param therefore read only the outcome of the most
 * recent call, and both run methods return a failure marker instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace BeldaRa
{
    public class CalbeviaDataStorage
    {
        private SqlConnection _dbConn;
        private SProcList _sprocs;
        /// <summary>
        /// Shared by every call, so reading it after a later call yields that later call's values.
        /// </summary>
        private SqlParameterCollection _lastParams;

        class SProcList : DictionaryBase 
        {
            CalbeviaDataStorage _db;

            public SProcList(CalbeviaDataStorage db)
            {
                _db = db; 
            }

            /// <summary>
            /// A cache miss builds the command through NewSProc, which queries the server. Later
            /// lookups return the same SqlCommand, so its parameter values persist between calls.
            /// </summary>
            public SqlCommand this[string name]
            {
                get
                {
                    if (!Dictionary.Contains(name))
                    {
                        Dictionary.Add(name, _db.NewSProc(name));
                    }

                    return (SqlCommand)Dictionary[name];
                }
            }
        }

        public CalbeviaDataStorage(string connStr)
        {
            _dbConn = new SqlConnection(connStr);
            _sprocs = new SProcList(this);
        }

        private void Open()
        {
            if (_dbConn.State != ConnectionState.Open)
            {
                _dbConn.Open();
            }
        }
        private void Close()
        {
            if (_dbConn.State == ConnectionState.Open)
            {
                _dbConn.Close();
            }
        }

        private SqlCommand NewSProc(string procName)
        {
            SqlCommand cmd = new SqlCommand(procName, _dbConn);
            cmd.CommandType = CommandType.StoredProcedure;
            Open();
            // Deriving the parameter list needs an open connection, hence the Open just before.
            // The callers close it again in their finally blocks.
            SqlCommandBuilder.DeriveParameters(cmd);
            // Returns output parameter as input-output parameters.
            foreach (SqlParameter param in cmd.Parameters) 
            {
                if (param.Direction == ParameterDirection.InputOutput)
                {
                    // FillParams skips such parameters afterwards, so callers pass values only for
                    // pure input parameters; a procedure with @a in and @b out takes one value.
                    param.Direction = ParameterDirection.Output;
                }
            }
            return cmd;
        }

        private SqlCommand FillParams(string procName, params Object[] vals)
        {
            SqlCommand cmd = _sprocs[procName];
            int i = 0;
            foreach (SqlParameter param in cmd.Parameters) 
            {
                if (param.Direction == ParameterDirection.Input ||
                   param.Direction == ParameterDirection.InputOutput)
                {
                    // Values map to input parameters in declaration order, and the derived
                    // return-value parameter is skipped. With @RETURN_VALUE, @id, @name and @count
                    // out, the values {5, "x"} give @id=5 and @name="x". Surplus values are
                    // ignored, and too few throw.
                    param.Value = vals[i++];
                }
            }
            _lastParams = cmd.Parameters;
            return cmd;
        }
        public DataRowCollection QueryRows(string strQry)
        {
            DataTable dt = new DataTable();
            // Runs raw SQL text and leaves _lastParams untouched; Fill opens and closes the
            // connection itself when it is closed.
            new SqlDataAdapter(strQry, _dbConn).Fill(dt);
            return dt.Rows;
        }
        // replacement for executenonquery because the 
        // MS one doesn't return output parameter values
        public int ExecSProc(string procName, params Object[] vals)
        {
            // Stays -1 when the call throws, because the catch below swallows every exception; the
            // parameters are then dropped, so GetParams gives no values of an earlier call.
            int retValue = -1;
            try
            {
                Open();
                SqlCommand cmd = FillParams(procName, vals);
                cmd.ExecuteNonQuery();
                // collect the return value
                foreach (SqlParameter param in _lastParams) 
                {
                    if (param.Direction == ParameterDirection.ReturnValue)
                    {
                        // The derived return-value parameter carries the procedure's integer
                        // RETURN status.
                        retValue = (int)param.Value;
                        break;
                    }
                }
            }
            catch (Exception) { _lastParams = null; }
            finally 
            {
                Close();
            }
            return retValue;
        }
        // replacement for dataset fill because the 
        // MS one doesn't return output parameter values
        public DataSet ExecSProcDS(string procName, params Object[] vals)
        {
            DataSet ds = new DataSet();
            try 
            {
                Open();
                // As in ExecSProc, a failed call is caught: it gives a null DataSet and no
                // parameters.
                SqlDataAdapter da = new SqlDataAdapter(FillParams(procName, vals));
                // Each result set of the procedure becomes a separate table in ds.
                da.Fill(ds);
            }
            catch (Exception) { ds = null; _lastParams = null; }
            finally
            {
                Close();
            }
            return ds;
        }

        public object Param(string param)
        {
            // Looks up the last call's parameter by its derived name, which carries the @ prefix.
            // It throws if no call has run yet or if the name is absent.
            return _lastParams[param].Value;
        }
        public Object[] GetParams()
        {
            // Null when no procedure has run yet or the last one has no parameters.
            if (_lastParams == null || _lastParams.Count == 0)
                return null;

            List<object> outputParams = new List<object>();

            foreach (SqlParameter param in _lastParams)
            {
                if (param.Direction == ParameterDirection.Output ||
                    param.Direction == ParameterDirection.InputOutput)
                {
                    // Copying detaches the returned values from the cached command, whose
                    // parameters the next call of the same procedure overwrites. The order follows
                    // the procedure's declared parameter order.
                    outputParams.Add(ObjectCopier.Clone(param.Value));
                }
            }
            return outputParams.ToArray();
        }
    }
}
