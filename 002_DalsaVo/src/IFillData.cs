/*
 * Contracts for filling an object from a DataRow, in a plain and a generic form.
 */
using System.Data;


namespace DalsaVo
{
    public interface IFillData
    {
        void fillData(DataRow row);
    }

    public interface IFillData<T>
    {
        void fillData(DataRow row);
    }
}
