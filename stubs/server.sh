#!/bin/sh
# Stand-in for the servers the program asks (the weather service, the IP-location service and the
# update address): serves the files of a folder on this machine. Usage: server.sh FOLDER PORT
# A try puts the answers in FOLDER and points the addresses in MQSConfig.ini at it, for example
# [Weather] WeatherUrl=http://127.0.0.1:PORT/data/cityinfo/{0}.html
exec python3 -m http.server --bind 127.0.0.1 --directory "$1" "$2"
