/*
 * Keeps DbLoaderColumn objects in order and finds them by position or by name. A name lookup
 * prefers an exact-case match and otherwise accepts a single case-insensitive one. It throws
 * ArgumentException when several columns differ from the name only by case. A column inserted with
 * an empty name gets the first unused name of the form Column1, Column2 and so on.
 */
using System;
using System.Collections;

namespace Devart.Common
{
  internal class DbLoaderColumnCollection : CollectionBase
  {
    public DbLoaderColumn this[int index]
    {
      get
      {
        return (DbLoaderColumn)List[index];
      }
      set
      {
        List[index] = value;
      }
    }

    public DbLoaderColumn this[string name]
    {
      get
      {
        int index = IndexOf(name);
        if (index < 0)
          return null;
        return (DbLoaderColumn)List[index];
      }
      // An unknown name is ignored here rather than added as a new column.
      set
      {
        int index = IndexOf(name);
        if (index >= 0)
          List[index] = value;
      }
    }

    public int Add(DbLoaderColumn value)
    {
      return List.Add(value);
    }

    public void Insert(int index, DbLoaderColumn value)
    {
      List.Insert(index, value);
    }

    public int IndexOf(DbLoaderColumn value)
    {
      return List.IndexOf(value);
    }

    public int IndexOf(string name)
    {
      int index = GetColumnIndex(name);
      if (index == -2)
        throw new ArgumentException(string.Format(Res.GetString("DbLoader_TwoColunmsExist"), name));
      return index;
    }

    public bool Contains(DbLoaderColumn value)
    {
      return List.Contains(value);
    }

    public bool Contains(string name)
    {
      // Ignores case and stops at the first hit, so this returns true for an ambiguous name on
      // which IndexOf(string) would throw.
      for (int i = 0; i < List.Count; i++)
        if (string.Compare(((DbLoaderColumn)List[i]).Name, name, true) == 0)
          return true;
      return false;
    }

    public void Remove(DbLoaderColumn value)
    {
       List.Remove(value);
    }

    public void CopyTo(DbLoaderColumn[] array, int index)
    {
       List.CopyTo(array, index);
    }

    // set default name if it isn't defined
    protected override void OnInsert(int index, object value)
    {
      // CollectionBase calls OnInsert for both Add and Insert before storing the item, so the
      // generated name is checked only against columns already in the list.
      DbLoaderColumn column = (DbLoaderColumn)value;
      if (Utils.IsEmpty(column.Name))
        column.Name = "Column" + GetColumnIndex();
    }

    // -1 - if there is no such column
    //  >=0 - the index of the column (case sensitive match first, then case insensitive)
    // -2 - if there are several case insensitive matches
    private int GetColumnIndex(string name)
    {
      if (name == null) throw new ArgumentNullException("name");

      int res = -1;

      for (int i = 0; i < List.Count; i++)
      {
        if (Utils.Compare(name, this[i].Name, false))
        {
          res = i;
          break;
        }
      }

      // An exact-case hit wins even when other columns also match ignoring case.
      if (res > -1)
        return res;

      for (int i = 0; i < List.Count; i++)
      {
        if (Utils.Compare(name, this[i].Name, true))
        {
          if (res == -1)
            res = i;
          else
          {
            // A second case-insensitive match makes the name ambiguous; with columns "id" and
            // "ID", looking up "Id" gives -2.
            res = -2;
            break;
          }
        }
      }

      return res;
    }

    private int GetColumnIndex()
    {
      bool bExists;
      int i;
      int n = 1;
      DbLoaderColumn column = null;

      // The list is rescanned after each hit because names need not be in order: with Column2 then
      // Column1 stored, the first pass finds Column1 (n becomes 2), the second finds Column2 (n
      // becomes 3), and the third finds nothing, giving 3.
      do
      {
        bExists = false;
        for (i = 0; i < List.Count; i++)
        {
          column = (DbLoaderColumn)List[i];
          // This is an ordinary case-sensitive equality test, so an existing "column1" does not
          // block the name Column1.
          if (column.Name == "Column" + n)
          {
            bExists = true;
            n++;
            break;
          }
        }
      } while (bExists);

      return n;
    }
  }
}
