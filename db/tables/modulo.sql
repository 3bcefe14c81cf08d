-- The modules of the dashboards; a module's id is the Tag of the button that opens it.
CREATE TABLE modulo (
    id        int PRIMARY KEY,
    nombre    varchar(100) NOT NULL,
    dashboard varchar(20) NOT NULL
);
