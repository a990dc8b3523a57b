# Starts what the code needs around it on this machine, idempotently: PostgreSQL, the SQL Server
# stand-in (stubs/SqlServer), the Access data file's stand-in (a PostgreSQL database reached through
# an odbcinst.ini that names Debian's PostgreSQL ODBC driver as the Access driver) and the PDF printer. stop_services stops only what start_services
# started. Sourced by test.sh and start.sh.
root=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
export LANG=en_US.UTF-8 MONO_IOMAP=all
started=""

port_open() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

start_services() {
  if ! LC_ALL=C pg_lsclusters -h | grep -q online; then
    LC_ALL=C pg_ctlcluster "$(LC_ALL=C pg_lsclusters -h | awk '{print $1; exit}')" main start || return 1
    started="$started postgres"
  fi
  su postgres -c "LC_ALL=C psql -qc \"ALTER USER postgres PASSWORD 'postgres'\"" || return 1
  su postgres -c "LC_ALL=C psql -qtc \"SELECT 1 FROM pg_roles WHERE rolname='inventory'\"" | grep -q 1 ||
    su postgres -c "LC_ALL=C psql -qc \"CREATE ROLE inventory LOGIN PASSWORD 'YOUR_DB_PASSWORD'\"" || return 1
  su postgres -c "LC_ALL=C psql -qtc \"SELECT 1 FROM pg_database WHERE datname='inventory'\"" | grep -q 1 ||
    su postgres -c "LC_ALL=C createdb -O inventory inventory" || return 1
  # The Access driver's stand-in: psqlodbc takes host, database and user from these, and PWD from
  # the code's connection string.
  export ODBCSYSINI=/tmp/access-odbc PGHOST=127.0.0.1 PGDATABASE=inventory PGUSER=inventory
  PGPASSWORD=YOUR_DB_PASSWORD LC_ALL=C psql -q -f "$root/Inventory/schema.sql" 2>&1 | grep -v NOTICE
  mkdir -p "$ODBCSYSINI"
  printf '%s\n' "; Access driver stand-in: Debian's PostgreSQL ODBC driver under the Access driver's name." \
    "[Microsoft Access Driver (*.mdb)]" "Driver=$(ls /usr/lib/*/odbc/psqlodbcw.so | head -n 1)" > "$ODBCSYSINI/odbcinst.ini"
  if ! port_open 14330; then
    dotnet build -v q -nologo "$root/stubs/SqlServer/SqlServer.csproj" > /dev/null || return 1
    dotnet "$root/stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll" --port 14330 \
      --pg "Host=127.0.0.1;Username=postgres;Password=postgres" > /tmp/sqlserver-stand-in.log 2>&1 &
    sqlserver_pid=$!
    started="$started sqlserver"
    for _ in $(seq 50); do port_open 14330 && break; sleep 0.2; done
  fi
  if ! pgrep -x cupsd > /dev/null; then
    cupsd || return 1
    started="$started cups"
    for _ in $(seq 50); do lpstat -r > /dev/null 2>&1 && break; sleep 0.2; done
  fi
  lpstat -p PDF > /dev/null 2>&1 || lpadmin -p PDF -E -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd 2> /dev/null
  lpoptions -d PDF > /dev/null
}

stop_services() {
  case $started in *sqlserver*) kill "$sqlserver_pid" ;; esac
  case $started in *cups*) pkill -x cupsd ;; esac
  case $started in *postgres*) LC_ALL=C pg_ctlcluster "$(LC_ALL=C pg_lsclusters -h | awk '{print $1; exit}')" main stop ;; esac
  started=""
}
