/*
 * Base for row-backed objects: fillData does nothing and Info is empty until a subclass overrides
 * them.
 */
using System;
using System.Runtime.Remoting;
using TorriMex.Basic;
using System.Data;
using DalsaVo;

namespace TorriMex.ServiceOperation
{
    public class obj : DalsaVo.IFillData
    {

        public virtual void fillData(DataRow row)
        {

        }
        public int sid { get; set; }

        public virtual String Info
        {
            get
            {
                return String.Empty;
            }
        }
    }
}
