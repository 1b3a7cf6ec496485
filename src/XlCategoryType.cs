/*
 * Category scale types; automatic is -4105, the others 2 and 3.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
    public enum XlCategoryType {
        xlAutomaticScale = -4105,
        xlCategoryScale = 2,
        xlTimeScale = 3
    }
}
