// Stand-in: namespaces of the maker's runtime libraries that the designer names in its using lines;
// it uses none of their members.
namespace SELTANIA.RReport.DataSource { }
namespace SELTANIA.RReport.Constant { }
namespace SELTANIA.RReportEvents { }
namespace SELTANIA.RChart { }
