/*
 * Contract with three setup steps: data map, convention and player map.
 */
using Common.Models.Data;
using Warship.Models.Actions;

namespace Warship.Models.Data
{
    public interface IDataFactory
    {
        void CreateDataMap();
        void SetConvention();
        void CreatePlayerMap();
    }
}
