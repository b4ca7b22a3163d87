// namespace imported by t_SHP_Learn_QIX; none of its types is used
namespace Library.Transactions
{
}
