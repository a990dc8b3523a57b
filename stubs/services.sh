# Starts what the code needs around it on this machine, idempotently: PostgreSQL, the SQL Server
# stand-in (stubs/SqlServer) and the PDF printer. stop_services stops only what start_services
# started. Sourced by test.sh and start.sh.
root=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
export LANG=en_US.UTF-8 MONO_IOMAP=all
started=""

port_open() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

start_services() {
  if ! pg_lsclusters -h | grep -q online; then
    pg_ctlcluster "$(pg_lsclusters -h | awk '{print $1; exit}')" main start || return 1
    started="$started postgres"
  fi
  su postgres -c "psql -qc \"ALTER USER postgres PASSWORD 'postgres'\"" || return 1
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
  case $started in *postgres*) pg_ctlcluster "$(pg_lsclusters -h | awk '{print $1; exit}')" main stop ;; esac
  started=""
}
